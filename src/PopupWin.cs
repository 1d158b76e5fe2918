/*
 * Runs the level-win popup. On start it blocks clicks through MainScene, clears
 * GameContex.isShield and plays SoundManager.KeoCo. Its buttons then advance GameContex.curLevel
 * to nextLevel, replay the current level, or reset the power-up flags and load another scene.
 */
using UnityEngine;
using PriraDor;

public class PopupWin : MonoBehaviour
{


		public GameObject btn_Next,lLevelMax,effectWin;

		void Start ()
		{
		
			// At curLevel 11 the Next button is hidden and the lLevelMax object is shown instead.
			if (GameContex.curLevel == 11) {
			
				btn_Next.SetActive(false);
				lLevelMax.SetActive(true);
			
			}
		
		
			GameContex.isShield = false;
		
			SoundManager.KeoCo();

			MainScene.Instance.isStopClick = true;
		}

		// Update is called once per frame
		void Update ()
		{
	
		}
		public void ButtonNext ()
		{
		
			SoundManager.PlayClickButton ();


		GameContex.curLevel = GameContex.nextLevel;

		Application.LoadLevel (EncryptManager.getInstance ().decode ("BiofLw=="));
		ShowAdmob.Instance.ShowBigBanner ();
	}

		public void ButtonRestart ()
		{
	
		SoundManager.PlayClickButton ();


		Application.LoadLevel (EncryptManager.getInstance ().decode ("BiofLw=="));
	}

		public void ButtonHome ()
		{
	
		SoundManager.PlayClickButton ();

		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;
		Application.LoadLevel  (EncryptManager.getInstance ().decode ("GS4XJR0="));
			
	}


}
