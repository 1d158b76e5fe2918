/*
 * Level controller, reached as a lazily found singleton that other scripts use for camera edges,
 * labels, popups and prefabs. Start snapshots coin and score, resets timeScale, refreshes the
 * labels, starts a countdown coroutine named by a decoded string, and enables the level object for
 * GameContex.curLevel. Score and coin changes are written straight into GameContex.
 */
using UnityEngine;
using System.Collections;

public class MainScene : MonoBehaviour {
	private static MainScene _instance;
	/// <summary>
	/// Cached after the first search. A null result stays null, so the search repeats on the next
	/// access.
	/// </summary>
	public static MainScene Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<MainScene>();
			}
			return _instance;
		}
	}
	public bool readyHead = true;
	public Transform cameraObj;
	public Transform postLeftCamera;
	public Transform postRightCamera;
	
	public GameObject textCoinAdd_obj;
	public GameObject spriteCoinAdd_obj;
	
	public UILabel textScore;
	public UILabel textCoin;
	public UILabel TextMap;
	public UILabel textTime;
	public int numTime;
	/// <summary>
	/// Shared pause flag, set by pausing, by Escape and by the timer expiring. While it is true the
	/// countdown stops and pause cannot be opened again.
	/// </summary>
	public bool isStopClick;
	
	public GameObject bulletEnemy4;
	
	public LayerMask mask_HeadTrigger;
	public LayerMask mask_DefaultMap;
	public LayerMask layerEnemy;
	public GameObject popupPause;
	public GameObject popupWin;
	public GameObject popupLose;
	public GameObject moveButton_Parent;
	
	public ETCButton btn_PlayerLeft;
	public ETCButton btn_PlayerRight;
	public ETCButton btn_PlayerJump;
	public ETCButton btn_PlayerDown;
	public ETCButton btn_PlayerShoot;
	
	public GameObject level1;
	public GameObject level2;
	public GameObject level3;
	public GameObject level4;
	public GameObject level5;
	public GameObject level6;
	public GameObject level7;
	public GameObject level8;
	public GameObject level9;
	public GameObject level10;
	public GameObject level11;
	
	public int numCoinStartLV;
	public int numScoreStartLV;
	
	public bool isPlayerLeft;
	public bool isPlayerRight;
	public bool isPlayerJump;
	public bool isPlayerShoot;
	
	public GameObject Ins_Obj_Parent;
	public GameObject effectWinObj;
	public GameObject effectAnItem;
	public GameObject s1Up;

	void Start () {
		numCoinStartLV = GameContex.numCoin;
		numScoreStartLV = GameContex.numScore;
		// Resets timeScale because pausing leaves it at 0, and timeScale persists across scene
		// loads.
		Time.timeScale = 1;
		ChangeScore (0);
		ChangeCoin (0);
		TextMap.text = EncryptManager.getInstance ().decode("emY=") + GameContex.curLevel;
		StartCoroutine (EncryptManager.getInstance ().decode("CCMXLwMPHyIbJA=="));
		SetLevel ();
		ShowAdmob.Instance.RequestShowBigBanner ();
	}
	private void SetLevel ()
	{
		// Only the matching level object is switched on. A curLevel outside 1 to 11 enables none.
		if (GameContex.curLevel == 1) {	
			level1.SetActive (true);
		} else if (GameContex.curLevel == 2) {	
			level2.SetActive (true);
		} else if (GameContex.curLevel == 3) {	
			level3.SetActive (true);
		} else if (GameContex.curLevel == 4) {	
			level4.SetActive (true);
		} else if (GameContex.curLevel == 5) {	
			level5.SetActive (true);
		} else if (GameContex.curLevel == 6) {	
			level6.SetActive (true);
		} else if (GameContex.curLevel == 7) {	
			level7.SetActive (true);
		} else if (GameContex.curLevel == 8) {	
			level8.SetActive (true);
		} else if (GameContex.curLevel == 9) {	
			level9.SetActive (true);
		} else if (GameContex.curLevel == 10) {	
			level10.SetActive (true);
		} else if (GameContex.curLevel == 11) {	
			level11.SetActive (true);
		} 
	}
	
	void Update () {
		// Like the pause button, this sets isStopClick, so a held Escape pauses once.
		if (Input.GetKey (KeyCode.Escape) && isStopClick == false) {
			PriraDor.SoundManager.Pause();
			popupPause.SetActive(true);
			moveButton_Parent.SetActive(false);
			isStopClick = true;
			Time.timeScale = 0;
		}
	}
	public void InstanceTextScore (int numScoreAdd, Vector3 posIns)
	{
		// With no parent yet, localPosition equals the world position, and assigning the parent
		// keeps it, so posIns acts as a world position.
		GameObject textScore_ins = (GameObject)Instantiate (textCoinAdd_obj, Vector3.zero, Quaternion.identity);
		textScore_ins.GetComponent <tk2dTextMesh>().text = EncryptManager.getInstance ().decode("Dg==") + numScoreAdd;
		Transform textScore_ins_trans = textScore_ins.transform;
		textScore_ins_trans.localPosition = posIns;
		textScore_ins_trans.parent = Ins_Obj_Parent.transform;

		ChangeScore (numScoreAdd);
	}
	/// <summary>
	/// Picks one of six decoded prefixes by magnitude. For example, 42 fails &lt; 10 and matches
	/// &lt; 100, so the second prefix is used. A scoreAdd of 0 only refreshes the label.
	/// </summary>
	public void ChangeScore (int scoreAdd)
	{
		GameContex.numScore += scoreAdd;
		if (GameContex.numScore < 10) {
			textScore.text = EncryptManager.getInstance ().decode("e3tGcVQ=") + GameContex.numScore;
		}else if(GameContex.numScore < 100)	{
			textScore.text = EncryptManager.getInstance ().decode("e3tGcQ==") + GameContex.numScore;
		}else if(GameContex.numScore < 1000)	{
			textScore.text = EncryptManager.getInstance ().decode("e3tG") + GameContex.numScore;
		}else if(GameContex.numScore < 10000)	{
			textScore.text = EncryptManager.getInstance ().decode("e3s=") + GameContex.numScore;
		}else if(GameContex.numScore < 100000)	{
			textScore.text = EncryptManager.getInstance ().decode("ew==") + GameContex.numScore;
		}else{
			textScore.text = EncryptManager.getInstance ().decode("Dg==") + GameContex.numScore;
		}
	}
	/// <summary>
	/// The prefix depends on whether the count is below 10. Reaching exactly 30 plays a sound,
	/// shows a marker on the coin label for 1.2 s, adds a life and resets the coins to 0.
	/// </summary>
	public void ChangeCoin (int coinAdd)
	{
		GameContex.numCoin += coinAdd;
		textCoin.text = EncryptManager.getInstance ().decode("Dg==") + GameContex.numCoin;
		if (GameContex.numCoin < 10) {
			textCoin.text = EncryptManager.getInstance ().decode("M2tG") + GameContex.numCoin;
		}else{
			textCoin.text = EncryptManager.getInstance ().decode("M2s=") + GameContex.numCoin;
		}
		if (GameContex.numCoin == 30) {
			PriraDor.SoundManager.Sound1Up ();
			GameObject oneUp = (GameObject)Instantiate (s1Up, Vector3.zero, Quaternion.identity);
			oneUp.transform.parent = textCoin.transform;
			oneUp.transform.localPosition = Vector3.zero;
			StartCoroutine (Destroy_hOneUp (oneUp));
			GameContex.numCoin = 0;
			GameContex.numLifes ++;
			textCoin.text = EncryptManager.getInstance ().decode("M2tG") + GameContex.numCoin;
		}
	}
	IEnumerator Destroy_hOneUp (GameObject obj)
	{
		yield return new WaitForSeconds (1.2f);
		Destroy (obj);
	}
	/// <summary>
	/// WaitForSeconds uses scaled time, so while timeScale is 0 the loop waits as well. Otherwise
	/// it counts down from 200 once a second, and the label turns red and scales to 1.56 below 10.
	/// </summary>
	IEnumerator ChangeTime ()
	{
		numTime = 200;
		while (true) {
			yield return new WaitForSeconds (1f);
			if (isStopClick == false) {
				numTime --;
			}
			textTime.text = EncryptManager.getInstance ().decode("Dg==") + numTime;
			if (numTime < 10) {
				textTime.color = Color.red;
				textTime.transform.localScale = new Vector3(1.56f, 1.56f);
			}
			// Time running out costs a life and clears power-ups. If lives drop below 0, an ad is
			// shown and level, coins, score and lives (6) are reset. A decoded scene loads in
			// either case.
			if (numTime <= 0) {
				isStopClick = true;
				GameContex.numLifes --;
				GameContex.isSupperMario = false;
				GameContex.isShooting = false;
				GameContex.isShield = false;
				if (GameContex.numLifes < 0) {
					ShowAdmob.Instance.ShowBigBanner();
					GameContex.curLevel = 1 ;
					GameContex.numCoin = 0 ;
					GameContex.numScore = 0 ;
					GameContex.numLifes = 6;
				}
				Application.LoadLevel (EncryptManager.getInstance ().decode("GS4XJR0="));
				break;
			}
		}
	}
	/// <summary>
	/// Spawns one effect at this object's origin and starts a coroutine named by a decoded string.
	/// </summary>
	public void StartEffectWin ()
	{
		StartCoroutine (EncryptManager.getInstance ().decode("Ci8SBAIMLigCFg0E"));
		GameObject train_ins = (GameObject)Instantiate (effectWinObj, Vector3.zero, Quaternion.identity);
		Transform train_ins_trans = train_ins.transform;
		train_ins_trans.parent = transform;
		train_ins_trans.localPosition = Vector3.zero;
	}
	/// <summary>
	/// Spawns ten more effects, one every 0.5 s. Integer Random.Range excludes its upper bound, so
	/// x runs from -3.0 to 2.9 and y from 1.2 to 2.7.
	/// </summary>
	IEnumerator AddEffectWin ()
	{
		int numeffect = 0;
		while (true) {
			yield return new WaitForSeconds (0.5f);
			numeffect ++;
			GameObject coin_ins = (GameObject)Instantiate (effectWinObj, Vector3.zero, Quaternion.identity);
			Transform coin_ins_trans = coin_ins.transform;
			coin_ins_trans.parent = transform;
			coin_ins_trans.localPosition = new Vector3 (Random.Range(-30,30) / 10f, Random.Range(12, 28) / 10f, 0);
			if (numeffect >= 10) {
				break;
			}
		}
	}
}
