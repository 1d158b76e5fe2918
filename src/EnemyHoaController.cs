/*
 * Moves a hazard up 1.011 units from its start height and back down in 0.008 steps. It starts only
 * on a random chance and after a random delay, and at each limit a coroutine is started by a
 * decoded name. EnemyHoa_Die awards 300 points and removes the object at once.
 */
using UnityEngine;
using System.Collections;

public class EnemyHoaController : MonoBehaviour {

	private bool isRun;
	private float posDown;
	private float posUp;

	// Use this for initialization
	void Start () {
		posDown = transform.localPosition.y;
		posUp = posDown + 1.011f;
		// Random.Range on ints excludes the max, so ranTime is 0.1 to 1.5 and ranTimeDelay is 0.1
		// to 3.5 seconds.
		float ranTime = Random.Range (1, 16) / 10f;
		float ranTimeDelay = Random.Range (1, 36) / 10f;
		// True for 10 of the 15 values, so about two thirds of these hazards start moving.
		if (ranTime <= 1) {
			StartCoroutine (Start_MoveUp_Fist (ranTimeDelay));
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator Start_MoveUp_Fist(float time)
	{
		yield return new WaitForSeconds(time);
		StartCoroutine (EncryptManager.getInstance().decode ("DiUTLB01BiQAJDEa"));
	}

	IEnumerator Start_MoveUp()
	{
		yield return new WaitForSeconds(2.68f);
		StartCoroutine (EncryptManager.getInstance().decode ("DiUTLB01BiQAJDEa"));
	}

	IEnumerator Enemy_MoveUp()
	{
		float posAdd = 0.008f;
		while (true) {
			yield return new WaitForSeconds(0.01f);
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + posAdd, 0);
			// Rising 1.011 at 0.008 per step takes about 127 steps.
			if (transform.localPosition.y >= posUp) {
				StartCoroutine (EncryptManager.getInstance().decode ("GD8XMxA1BiQAJCAFPCU="));
				break;
			} 
		}
	}

	IEnumerator Start_MoveDown()
	{
		yield return new WaitForSeconds(2f);
		StartCoroutine (EncryptManager.getInstance().decode ("DiUTLB01BiQAJCAFPCU="));
	}

	IEnumerator Enemy_MoveDown()
	{
		float posAdd = 0.008f;
		while (true) {
			yield return new WaitForSeconds(0.01f);
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y - posAdd, 0);
			if (transform.localPosition.y <= posDown) {
				StartCoroutine (EncryptManager.getInstance().decode ("GD8XMxA1BiQAJDEa"));
				break;
			} 
		}
	}

	public void EnemyHoa_Die()
	{
		MainScene.Instance.InstanceTextScore (300, transform.position);
		Destroy (gameObject);
	}
}
