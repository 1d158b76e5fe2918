/*
 * Moves an enemy projectile left at a fixed speed and destroys it as soon as a short vertical
 * probe through its centre touches anything on the scene's map mask. Start launches a coroutine by
 * a name decoded at run time. DestroyWhenOut checks every 3.6 s whether the projectile lies 4.38
 * units or more left of the camera's left post.
 */
using UnityEngine;
using System.Collections;

public class BulletEnemy_Controller : MonoBehaviour {

	private Transform tranform_Cache;

	private float pos_BulletEnemyOutX;

	// Use this for initialization
	void Awake () {
		tranform_Cache = gameObject.transform;
	}

	void Start () {
		StartCoroutine (EncryptManager.getInstance ().decode ("Dy4FNRYFMhweJAolPj8="));
	}
	
	// Update is called once per frame
	void Update () {
		
		// Speed is 1.56 units per second whatever the frame rate; at 60 fps that is 0.026 units
		// per frame.
		tranform_Cache.Translate (Vector3.left * 1.56f * Time.deltaTime);

		// The probe runs from 0.028 above to 0.028 below the centre, 0.056 units in all.
		RaycastHit2D _hit = Physics2D.Linecast (new Vector2(transform.position.x, transform.position.y + 0.028f), new Vector2(transform.position.x, transform.position.y - 0.028f), MainScene.Instance.mask_DefaultMap);
		if (_hit && _hit.collider != null) {
			Destroy (gameObject);
		}
		Debug.DrawLine (new Vector2(transform.position.x, transform.position.y + 0.028f), new Vector2(transform.position.x, transform.position.y - 0.028f), Color.green);
	}

	IEnumerator DestroyWhenOut()
	{
		while (true) {
			yield return new WaitForSeconds (3.6f);
			// Example: left post x -3 plus camera x 10 minus 4.38 gives 2.62, so a projectile at x
			// 2.5 is removed.
			pos_BulletEnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 4.38f;
			if (pos_BulletEnemyOutX >= transform.localPosition.x) {
				Destroy (gameObject);
				break;
			}
		}
	}
}
