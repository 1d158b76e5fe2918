/*
 * Reset reloads a scene whose name is decoded. Pause pauses sound, then, unless
 * MainScene.isStopClick is already set, shows the pause popup, hides the move controls and sets
 * timeScale to 0.
 */
using UnityEngine;

public class MainButton : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void Btn_Reset (tk2dButton button_)
	{
		PriraDor.SoundManager.PlayClickButton();
		Application.LoadLevel (EncryptManager.getInstance ().decode("BiofLw=="));
	}
	public void ButtonPause ()
	{
		PriraDor.SoundManager.Pause();
		if (MainScene.Instance.isStopClick == false) {
			MainScene.Instance.popupPause.SetActive(true);
			MainScene.Instance.moveButton_Parent.SetActive(false);
			MainScene.Instance.isStopClick = true;
			Time.timeScale = 0;
		}
	}
}
