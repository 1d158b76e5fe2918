using UnityEngine;

/// <summary>
/// Block that the hero's head hits from below. It holds coins, one item, or nothing; a plain brick
/// breaks under a big hero and only bumps under a small one.
/// </summary>
public class Brick_Item_Controller : MonoBehaviour {

	public int numCoin; /// coins left in the block, one per hit
	public GameObject itemObj; /// item prefab that rises out of the block
	public bool het_item; /// coins or item spent, a hit only bumps
	public GameObject enemyOnBrick;
	public GameObject namOnBrick;

	public void TriggerHead ()
	{
		if (het_item) {
			PriraDor.SoundManager.Not_Trigger_Brick ();
		} else if (numCoin > 0) {
			PriraDor.SoundManager.Coin ();
			MainScene.Instance.ChangeCoin (1);
			GameObject coin_ins = (GameObject)Instantiate (MainScene.Instance.spriteCoinAdd_obj, transform.position, Quaternion.identity);
			coin_ins.transform.parent = MainScene.Instance.Ins_Obj_Parent.transform;
			numCoin --;
			het_item = numCoin <= 0;
		} else if (itemObj != null) {
			PriraDor.SoundManager.ItemShow ();
			// Spawned at the block, so the item's Awake rises from there.
			GameObject item_ins = (GameObject)Instantiate (itemObj, transform.position, Quaternion.identity);
			item_ins.transform.parent = MainScene.Instance.Ins_Obj_Parent.transform;
			het_item = true;
		} else if (GameContex.isSupperMario) {
			// A big hero breaks a plain brick.
			PriraDor.SoundManager.Brick_Break ();
			Destroy (gameObject);
		} else {
			PriraDor.SoundManager.Not_Trigger_Brick ();
		}
	}
}
