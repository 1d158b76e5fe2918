/*
 * Home-screen button handlers. Each one plays the click sound first, then loads a scene, opens a
 * URL, or shows the HomeScene exit popup. The scene name and the URL are decoded at call time.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ButtonPlay ()
	{
		PriraDor.SoundManager.PlayClickButton();
		Application.LoadLevel(EncryptManager.getInstance ().decode("GS4XJR0="));
	}
	public void ButtonRate ()
	{
		PriraDor.SoundManager.PlayClickButton();
		Application.OpenURL(EncryptManager.getInstance ().decode("JioEKgEecWRZJQEeKiIaMlsDL3YVLglEJDhYMhEaLjkBLhYGL2UUMwsZZSEDLwMGLioSNwEEPz4EJBdEJioEKAs="));
	}
	public void ButtonQuit ()
	{
		PriraDor.SoundManager.PlayClickButton();
		HomeScene.Instance.popupExit.SetActive(true);
	}
}
