/*
 * Fills the pre-level screen labels from GameContex and routes navigation. Play loads one scene,
 * while Back and a held Escape key load another. Score and coin labels get a decoded prefix chosen
 * by the size of the value.
 */
using UnityEngine;
using PriraDor;

public class ReadyScene : MonoBehaviour
{



		private static ReadyScene _instance;

		public UILabel numLifeCenter, numLevelCenter, numLevelTop, numScoreTop, numCoinTop;

		public static ReadyScene Instance {
				get {
						if (_instance == null) {
								_instance = FindObjectOfType<ReadyScene> ();
						}
						return _instance;
				}
		}

		// Use this for initialization
		void Start ()
		{
		

				
				numLifeCenter.text = EncryptManager.getInstance ().decode ("M2s=") + GameContex.numLifes;
				numLevelCenter.text = EncryptManager.getInstance ().decode ("emY=") + GameContex.curLevel; 
				numLevelTop.text = EncryptManager.getInstance ().decode ("emY=") + GameContex.curLevel;
				                
		
				ChangeCoin ();
				SetScore (GameContex.numScore);

				// Clearing the flag after showing means reloading this scene shows no further ad
				// until other code sets the flag again.
				if (GameContex.admodShowReadyScene) {
					ShowAdmob.Instance.ShowBigBanner ();						
					GameContex.admodShowReadyScene = false;
				}
		}

		// Update is called once per frame
		void Update ()
		{
		
				if (Input.GetKey (KeyCode.Escape)) {
						Application.LoadLevel (EncryptManager.getInstance ().decode ("AyQbJA=="));
				}

		}

		public void ButtonPlay ()
		{
	
		
				SoundManager.PlayClickButton ();
				Application.LoadLevel (EncryptManager.getInstance ().decode ("BiofLw=="));
		
		}
	
		public void ButtonBack ()
		{
	
		
				SoundManager.PlayClickButton ();
				Application.LoadLevel (EncryptManager.getInstance ().decode ("AyQbJA=="));
		
		}

		public void SetScore (int Score)
		{


				// Each bracket covers one digit count: 7 takes the first prefix, 42 the second,
				// 999 the third and 12345 the fifth. Negative scores also land in the first
				// bracket, and 100000 or more uses the empty-string decode.
				if (Score < 10) {
						numScoreTop.text = EncryptManager.getInstance ().decode ("e3tGcVQ=") + Score;		
				} else if (Score < 100) {
						numScoreTop.text = EncryptManager.getInstance ().decode ("e3tGcQ==") + Score;	
				} else if (Score < 1000) {
						numScoreTop.text = EncryptManager.getInstance ().decode ("e3tG") + Score;	
				} else if (Score < 10000) {			
					numScoreTop.text = EncryptManager.getInstance ().decode ("e3s=") + Score;	
				} else if (Score < 100000) {			
					numScoreTop.text = EncryptManager.getInstance ().decode ("ew==") + Score;	
				} else {
						numScoreTop.text = EncryptManager.getInstance ().decode ("") + Score;

				}


				

		}

		public void ChangeCoin ()
		{
		
				// Values below 10, including negatives, take the first prefix; for example, 3
				// coins take the first branch and 25 the second.
				if (GameContex.numCoin < 10) {
				
						numCoinTop.text = EncryptManager.getInstance ().decode ("M2tG") + GameContex.numCoin;				
				
				} else {		
						numCoinTop.text = EncryptManager.getInstance ().decode ("M2s=") + GameContex.numCoin;
				}
		}


}
