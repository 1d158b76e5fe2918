/*
 * Shows a settings popup with two toggle buttons, each tied to an integer PlayerPrefs key whose
 * name comes from EncryptManager.decode. Start and the two toggle handlers set each button's
 * first-child UISprite from its key: value 1 picks one sprite, and any other value picks the
 * other. SoundManager reads the same keys, so each handler ends with PlayHomeBG to bring the music
 * in line with the new values.
 */
using UnityEngine;
using PriraDor;

public class PopupSetting : MonoBehaviour {

		public GameObject btn_sound ;
		public GameObject btn_music ;
			

		void Start(){
		
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) == 1){
			
				
				btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = EncryptManager.getInstance().decode("KT9bMgsfJWYZJwI=");
			
			
			} else {
			
				btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = EncryptManager.getInstance().decode("KT9bMgsfJWYZLw==");
			
			}
		


			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("Bj4FKAc8KicDJA==")) == 1){


				btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = EncryptManager.getInstance().decode("KT9bLBEZIihbLgIM");


			} else {

				btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = EncryptManager.getInstance().decode("KT9bLBEZIihbLgo=");

			}
		

		}

		public void MusicButton(){
		
		
			// Toggle rule: 1 becomes 2 and anything else becomes 1. An unset key reads 0, so it
			// becomes 1 on the first press and then alternates 2, 1.
			int value = PlayerPrefs.GetInt(EncryptManager.getInstance().decode("Bj4FKAc8KicDJA=="));

			if (value == 1) {
			
				PlayerPrefs.SetInt (EncryptManager.getInstance().decode("Bj4FKAc8KicDJA=="), 2);
			

			} else {
			
				PlayerPrefs.SetInt (EncryptManager.getInstance().decode("Bj4FKAc8KicDJA=="), 1);
			
			
			}

		
		
			SoundManager.PlayClickButton();
		
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("Bj4FKAc8KicDJA==")) == 1) {
				
				btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = EncryptManager.getInstance().decode("KT9bLBEZIihbLgIM");
				
				
			} else {
				
				btn_music.transform.GetChild(0).GetComponent<UISprite>().spriteName = EncryptManager.getInstance().decode("KT9bLBEZIihbLgo=");
				
			}

			SoundManager.PlayHomeBG ();


		}
		
		public void SoundButton(){
		
		
			int value = PlayerPrefs.GetInt(EncryptManager.getInstance().decode("GCQDLwA8KicDJA=="));
		
			if (value == 1) {
			
				PlayerPrefs.SetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA=="), 2);
			

			} else {
			
				PlayerPrefs.SetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA=="), 1);
			
			
			}
		
			// The write comes first, so a press that sets this key to 1 silences its own click,
			// while a press that sets it to 2 plays it.
			SoundManager.PlayClickButton();
			
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("GCQDLwA8KicDJA==")) == 1) {
				
				btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = EncryptManager.getInstance().decode("KT9bMgsfJWYZJwI=");
				
				
			} else {
				
				btn_sound.transform.GetChild(0).GetComponent<UISprite>().spriteName = EncryptManager.getInstance().decode("KT9bMgsfJWYZLw==");
				
			}
			
			SoundManager.PlayHomeBG ();
			// Logs value as it was read before the toggle.
			Debug.Log (EncryptManager.getInstance().decode("IiUCEgsfJS9W") + value);

		}
		
		public void BackButton(){
		
			SoundManager.PlayClickButton();
			
			gameObject.SetActive(false);

		}

		public void MoreGameButton(){
		
		
		
		}



		public void ButtonInvFB(){
		
		
			SoundManager.PlayClickButton();

		}
	
}
