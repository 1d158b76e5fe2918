/*
 * Trigger zone. When an object with a decoded tag enters, the zone becomes that object's
 * PlayerController.matCongTrigger and the down button is shown. Leaving clears both. Start sets
 * isNgang or isDoc from typeMatCong.
 */
using UnityEngine;

public class MatCongController : MonoBehaviour {

	public TypeMatCong typeMatCong;
	public int numLevelNext;
	public bool isNgang;
	public bool isDoc;
	// Use this for initialization
	void Start () {
		if(typeMatCong == TypeMatCong.Ngang){
			isNgang = true;
		}else if(typeMatCong == TypeMatCong.Doc){
			isDoc = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.CompareTag (EncryptManager.getInstance().decode("GycXOAEY"))) {
			col.GetComponent <PlayerController> ().matCongTrigger = gameObject;
			MainScene.Instance.btn_PlayerDown.gameObject.SetActive(true);
		}
	}
	void OnTriggerExit2D (Collider2D col)
	{
		if (col.CompareTag (EncryptManager.getInstance().decode("GycXOAEY"))) {
			col.GetComponent <PlayerController> ().matCongTrigger = null;
			MainScene.Instance.btn_PlayerDown.gameObject.SetActive(false);
		}
	}
}
