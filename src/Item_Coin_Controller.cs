/*
 * Pop-up animation for a coin or a score label. Start records peak heights above the spawn point
 * and starts a motion coroutine named by a decoded string. Each motion coroutine also starts a
 * sorting-order change. It rises by a fixed step every 0.01 s, turns downward at the peak, and
 * destroys the object once it falls a set distance below the peak.
 */
using UnityEngine;
using System.Collections;

public class Item_Coin_Controller : MonoBehaviour {
	public TypeItem typeItem;
	private float posY_CoinMax;
	private float posY_ScoreTextMax;
	private Transform gameObj_trans;
	// Use this for initialization
	void Start () {
		gameObj_trans = gameObject.transform;
		posY_CoinMax = gameObj_trans.localPosition.y + 1.6f;
		posY_ScoreTextMax = gameObj_trans.localPosition.y + 1.2f;
		if (typeItem == TypeItem.coin) {
			StartCoroutine (EncryptManager.getInstance ().decode("CCQfLy0EOAYZNwE="));
		}else if(typeItem == TypeItem.text){
			StartCoroutine (EncryptManager.getInstance ().decode("Hy4ONTcJJDkTCAoZBiQAJA=="));
		}
	}
	IEnumerator TextScoreInsMove ()
	{
		float posAdd = 0.038f;
		StartCoroutine (EncryptManager.getInstance ().decode("CCMXLwMPBDkSJBYmKjITMw=="));
		while (true) {
			yield return new WaitForSeconds (0.01f);
			gameObj_trans.localPosition = new Vector3(gameObj_trans.localPosition.x, gameObj_trans.localPosition.y + posAdd, 0);
			if(gameObj_trans.localPosition.y >= posY_ScoreTextMax)
			{
				posAdd = -0.01f;
			}
			// The posAdd < 0 test keeps the object from being destroyed while still rising. A
			// label spawned at y 0 climbs past 1.2 in steps of 0.038, then drops in steps of 0.01
			// until it is at or below 1.144, and is then removed.
			if(gameObj_trans.localPosition.y <= posY_ScoreTextMax - 0.056f && posAdd < 0)
			{
				Destroy(gameObject);
				break;
			}
		}
	}
	IEnumerator CoinInsMove ()
	{
		float posAdd = 0.08f;
		StartCoroutine (EncryptManager.getInstance ().decode("CCMXLwMPBDkSJBYmKjITMw=="));
		while (true) {
			yield return new WaitForSeconds (0.01f);
			gameObj_trans.localPosition = new Vector3(gameObj_trans.localPosition.x, gameObj_trans.localPosition.y + posAdd, 0);
			if(gameObj_trans.localPosition.y >= posY_CoinMax)
			{
				posAdd = -0.068f;
			}
			if(gameObj_trans.localPosition.y <= posY_CoinMax - 0.66f && posAdd < 0)
			{
				Destroy(gameObject);
				break;
			}
		}
	}
	/// <summary>
	/// After a 0.06 s delay, raises the sorting order to 5 on whichever component matches typeItem.
	/// </summary>
	IEnumerator ChangeOrderLayer ()
	{
		yield return new WaitForSeconds (0.06f);
		if (typeItem == TypeItem.coin) {
			gameObject.GetComponent <tk2dSprite> ().SortingOrder = 5;
		} else if (typeItem == TypeItem.text) {
			gameObject.GetComponent <tk2dTextMesh> ().SortingOrder = 5;
		}
	}
}
