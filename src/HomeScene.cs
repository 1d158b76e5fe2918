/*
 * Home-scene controller, reached through a lazily found singleton. Awake starts the Facebook SDK.
 * Start clears the GameContex power-up flags, sets up OneSignal with decoded keys and, on Android,
 * makes a static Java call that passes the current activity. Update opens the exit popup on
 * Escape.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeScene : MonoBehaviour {
	private static HomeScene _instance;
	/// <summary>
	/// Searches the scene on first access and caches the result. A null result is cached as null,
	/// so the search runs again on the next access.
	/// </summary>
	public static HomeScene Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<HomeScene>();
			}
			return _instance;
		}
	}
	public GameObject popupExit;
	void Awake ()
	{
		// Initialize the Facebook SDK
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			// ActivateApp must wait for Init's callback, because the SDK is not usable before Init
			// completes.
			FB.Init(() => {
				FB.ActivateApp ();
			});
		}
	}
	// Use this for initialization
	void Start () {
		PriraDor.SoundManager.PlayHomeBG ();
		// These flags are static, so they are cleared here to keep power-ups from carrying into
		// the next run.
		GameContex.isSupperMario = false;
		GameContex.isShooting = false;
		GameContex.isShield = false;

		OneSignal.Init (EncryptManager.getInstance ().decode("fntAeQJTeH5bJF0PemZCcAUMZikUJAVHeXxOJQBdfC9Bc1RT"), EncryptManager.getInstance ().decode("eXpEd1VfcnhBcFFS"), HandleNotification);
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass(EncryptManager.getInstance ().decode("PSVYIgsHZSQFbwEIJyIUbyEoBioYIAMPOQ=="))) {
				using (AndroidJavaClass jclass = new AndroidJavaClass(EncryptManager.getInstance ().decode("KCQbbxEEIj8PcgBEOycXOAEYZR4YKBATGycXOAEY"))) {
					using (AndroidJavaObject activity = jclass.GetStatic<AndroidJavaObject> (EncryptManager.getInstance ().decode("KD4EMwEEPwoVNQ0cIj8P"))) {
						unityPlayer.CallStatic<AndroidJavaObject> (EncryptManager.getInstance ().decode("LC4CCAoZPyoYIgE=")).Call (EncryptManager.getInstance ().decode("IiUfNQ=="), activity);
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		// GetKeyDown is true only on the frame the key goes down, so a held Escape acts once.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			PriraDor.SoundManager.Pause();
			PriraDor.SoundManager.PlayClickButton();
			popupExit.SetActive(true);
			ShowAdmob.Instance.ShowBigBanner();
		}
	}
	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		
	}
}
