/*
 * Drives a bouncing player projectile through a CharacterController2D. Each frame ItemStartRun
 * applies gravity, a fixed bounce whenever grounded and damped horizontal speed. Two line probes
 * then act on what they hit: the bulletMask probe kills enemies with certain tags and removes the
 * projectile, and the bulletDoiHuong probe only removes it. OnTriggerEnter2D removes it on some
 * tags and, for brick-tagged colliders, counts repeat contacts with bricks it has already touched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class BulletPlayer_Controller : MonoBehaviour {

	// movement config
	public float gravity = -36f;
	public float runSpeed = 8.8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;

	[HideInInspector]
	public float normalizedHorizontalSpeed;

	private CharacterController2D _controller;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;

	private float postCamera_EnemyOutX;
	public LayerMask bulletMask;
	public LayerMask bulletDoiHuong;
	private float postCamera_EnemyOutY;
	private float posY_StartRun; 

	private List<string> listNameBrickTrigger = new List<string>();
	/// <summary>
	/// One shared counter of repeat brick contacts, kept across all brick names.
	/// </summary>
	private int numTrigger;

	void Awake()
	{
		// Read once at spawn, so DestroyWhenOut compares against the camera height at that time,
		// not the current one.
		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;
		posY_StartRun = transform.localPosition.y + 0.2f;
		// listen to some events for illustration purposes
		_controller = GetComponent<CharacterController2D>();
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
		// Target horizontal speed is 0.45 × 8.8 = 3.96 units per second to the right.
		normalizedHorizontalSpeed = 0.45f;
		StartCoroutine (EncryptManager.getInstance ().decode("Dy4FNRYFMhweJAolPj8="));
	}

	void start()
	{

	}

	#region Event Listeners

	void onControllerCollider( RaycastHit2D hit )
	{
		// bail out on plain old ground hits cause they arent very interesting
		if( hit.normal.y == 1f )
			return;
	}


	void onTriggerEnterEvent( Collider2D col )
	{
	}


	void onTriggerExitEvent( Collider2D col )
	{

	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Any of these three decoded tags removes the projectile at once.
		if (col.CompareTag (EncryptManager.getInstance ().decode ("DyQfCREFJSwpCQ0OLhQkJAkFPS4=")) || col.CompareTag (EncryptManager.getInstance ().decode ("DyQfCREFJSw=")) || col.CompareTag (EncryptManager.getInstance ().decode ("GS4bLhIPCT4aLQEe"))) {
			Destroy (gameObject);
		} else if (col.CompareTag (EncryptManager.getInstance().decode ("CTkfIg8=")) ) {
			bool boolCheck = false;
			// Any matching name sets the flag; the scan does not stop at the first match.
			for (int i = 0; i < listNameBrickTrigger.Count; i++) {
				if (listNameBrickTrigger [i] == col.gameObject.name) {
					boolCheck = true;

				}
			}
			// Example: touch brick A (its name is stored), touch A again (count 1, kept), then
			// touch any stored brick once more (count 2, destroyed).
			if (boolCheck) {
				numTrigger++;
				if (numTrigger > 1) {
					Destroy (gameObject);
				}
			} else {
				listNameBrickTrigger.Add (col.gameObject.name);
			}
		}
	}
	#endregion

	void Update()
	{
		ItemStartRun ();
		// Vertical probe from 0.1 above to 0.18 below the centre, so it catches enemies the
		// projectile lands on.
		RaycastHit2D _hit = Physics2D.Linecast (new Vector2(transform.position.x, transform.position.y + 0.1f), new Vector2(transform.position.x, transform.position.y - 0.18f), bulletMask);

		if (_hit && _hit.collider != null) {
			if (_hit.transform.gameObject.tag == EncryptManager.getInstance ().decode("DiUTLB0=") || _hit.transform.gameObject.tag == EncryptManager.getInstance ().decode ("DiUTLB1Y")) {
				_hit.transform.GetComponent<EnemyController> ().EnemyDie_TriggerHead ();
				Destroy (gameObject);
			} 
		}

		// The same hit is checked again. Destroy takes effect only at the end of the frame, so
		// this check still runs after the projectile was destroyed above.
		if (_hit && _hit.collider != null) {
			if (_hit.transform.gameObject.tag == EncryptManager.getInstance ().decode ("AyQXAAo+IyIC") ) {
				_hit.transform.GetComponent<EnemyHoaController> ().EnemyHoa_Die ();
				Destroy (gameObject);
			} 
		}

		// Horizontal probe 0.302 units wide, 0.1 below the centre.
		RaycastHit2D _hitDoiHuong = Physics2D.Linecast (new Vector2(transform.position.x - 0.151f, transform.position.y - 0.1f), new Vector2(transform.position.x + 0.151f, transform.position.y - 0.1f), bulletDoiHuong);
		Debug.DrawLine (new Vector2(transform.position.x - 0.151f, transform.position.y - 0.1f), new Vector2(transform.position.x + 0.151f, transform.position.y - 0.1f), Color.yellow);
		if (_hitDoiHuong && _hitDoiHuong.collider != null) {
			Destroy (gameObject);	
		}
	}
		

	IEnumerator DestroyWhenOut()
	{
		while (true) {
			yield return new WaitForSeconds (3.6f);
			// The X limit is 3.98 units left of the camera's left post. Removal also needs the
			// projectile to be at or below the height captured in Awake.
			postCamera_EnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 3.98f;
			if (postCamera_EnemyOutX >= transform.localPosition.x) {
				if (postCamera_EnemyOutY >= transform.localPosition.y) {
					Destroy (gameObject);
					break;
				}
			}
		}
	}

	/// <summary>
	/// When grounded, vertical speed is reset to sqrt(0.398 × 36) ≈ 3.78, which peaks about 3.78² /
	/// 72 ≈ 0.2 units high, so the projectile bounces by the same amount each time.
	/// </summary>
	void ItemStartRun()
	{
		// bounce up again whenever the ground is touched
		if (_controller.isGrounded )
			_velocity.y = Mathf.Sqrt(0.398f * -gravity );

		float smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		// Lerp factor is damping × deltaTime; on the ground at 60 fps that is 20/60 ≈ 0.33 of the
		// gap closed per frame.
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );

		_velocity.y += gravity*Time.deltaTime;
		// The controller resolves collisions during the move, and its resulting velocity becomes
		// the next frame's starting point.
		_controller.move( _velocity*Time.deltaTime);

		// grab our current _velocity to use as a base for all calculations
		_velocity = _controller.velocity;
	}


	/// <summary>
	/// Raises the object 0.001 per step until it is 0.2 above its spawn height, about 200 steps;
	/// each wait lasts at least one frame.
	/// </summary>
	IEnumerator Nam_MoveUp()
	{
		float posAdd = 0.001f;
		while (true) {
			yield return new WaitForSeconds (0.005f);
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + posAdd, 0);
			if (transform.localPosition.y >= posY_StartRun) {
				break;
			}
		}
	}

}
