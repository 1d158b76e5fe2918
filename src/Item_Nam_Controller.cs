/*
 * Walking pickup. It rises 0.56 out of its spawn point, then runs sideways through
 * CharacterController2D under gravity. It turns around when a short vertical probe ahead of it
 * hits the brick mask, and it removes itself once it is behind and below the camera's left edge.
 * Awake hooks controller events and starts three coroutines named by decoded strings. startRun,
 * set when the rise ends, gates movement in Update. Trigger contacts with a tagged object register
 * this pickup on that object's Brick_Item_Controller.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class Item_Nam_Controller : MonoBehaviour {
	// movement config
	[HideInInspector]
	public float normalizedHorizontalSpeed;
	public LayerMask groundMaskBrick;
	public float gravity = -25f;
	public float runSpeed = 6f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	private float postCamera_EnemyOutX;
	private float postCamera_EnemyOutY;
	
	private CharacterController2D _controller;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;
	private bool startRun;
	private bool readyTriggerHead;
	/// <summary>
	/// Horizontal probe offset, flipped on each turn. The probe sits at x - revertBrick, so -0.21
	/// puts it 0.21 to the right.
	/// </summary>
	private float revertBrick = -0.21f;
	private float posY_StartRun;
	void Awake () {

		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;
		posY_StartRun = transform.localPosition.y + 0.56f;
		_controller = GetComponent <CharacterController2D> ();
		
		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
		normalizedHorizontalSpeed = 0.12f;
		StartCoroutine (EncryptManager.getInstance ().decode("Dy4FNRYFMhweJAolPj8="));
		StartCoroutine (EncryptManager.getInstance ().decode("BSobHikFPS4jMQ=="));
		StartCoroutine (EncryptManager.getInstance ().decode("GS4XJR0+OSIRJgEYAy4XJQ=="));
	}
	
	
	void start ()
	{
		
	}
	#region event listeners
	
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
	void OnTriggerEnter2D (Collider2D col)
	{
		if (col. CompareTag (EncryptManager.getInstance ().decode("CTkfIg8="))) {
			// Records this object on the tagged object's controller. OnTriggerExit2D clears the
			// entry only if it still points here, so a later entry by another object is kept.
			col.gameObject.GetComponent <Brick_Item_Controller> ().namOnBrick = gameObject;
		}
	}
	/// <summary>
	/// Does nothing until the rise has finished, so a call during the rise leaves the direction
	/// unchanged.
	/// </summary>
	public void Change_normalizedHorizontalSpeed ()
	{
		if (startRun) {
			normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
			transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
			revertBrick *= -1;
		}
	}
	void OnTriggerExit2D (Collider2D col)
	{
		if (col. CompareTag (EncryptManager.getInstance ().decode("CTkfIg8="))) {
			if (col.gameObject.GetComponent <Brick_Item_Controller> ().namOnBrick == gameObject) {
				col.gameObject.GetComponent <Brick_Item_Controller> ().namOnBrick = null;
			}
		}
	}
	
	#endregion
	
	
	void Update ()
	{
		if (startRun) {
			ItemStartRun();
		}

		// The probe runs from 0.21 below to 0.211 above the centre, at the offset. It runs even
		// before startRun. Any hit flips speed, sprite facing and probe side together, so the next
		// probe looks the new way.
		RaycastHit2D hit_ = Physics2D.Linecast (new Vector3(transform.position.x - revertBrick, transform.position.y - 0.21f), new Vector3 (transform.position.x - revertBrick, transform.position.y + 0.211f), groundMaskBrick );
		Debug.DrawLine (new Vector3(transform.position.x - revertBrick, transform.position.y - 0.21f), new Vector3 (transform.position.x - revertBrick, transform.position.y + 0.211f), Color.blue);
		if (hit_.collider != null) {
			normalizedHorizontalSpeed = - normalizedHorizontalSpeed;
			transform.localScale = new Vector3(-transform.localScale.x, 		transform.localScale.y, 				transform.localScale.z);
			revertBrick *= -1;
		}
	}
	IEnumerator ReadyTriggerHead ()
	{
		yield return new WaitForSeconds (1.16f);
		readyTriggerHead = true;
	}
	IEnumerator DestroyWhenOut ()
	{
		while (true) {
			yield return new WaitForSeconds (3.6f);
			postCamera_EnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 3.98f;
			// Checked every 3.6 s. Removal needs x at or left of the camera's left edge minus
			// 3.98, and y at or below the bottom edge sampled once in Awake.
			if(postCamera_EnemyOutX >= transform.localPosition.x)
			{
				if(postCamera_EnemyOutY >= transform.localPosition.y)
				{
					Destroy(gameObject);
					break;
				}
			}
		}
	}
	void ItemStartRun ()
	{
		// Vertical speed is zeroed on the ground so gravity does not build up. Lerp eases x toward
		// the target, faster on the ground (20) than in the air (5). The controller's resulting
		// velocity becomes the base for the next frame.
		if( _controller.isGrounded )
			_velocity.y = 0;
		
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );
		_velocity.y += gravity * Time.deltaTime;
		
		_controller.move( _velocity * Time.deltaTime );
		
		// grab our current _velocity to use as a base for all calculations
		_velocity = _controller.velocity;

	}
	IEnumerator Nam_MoveUp ()
	{
		// Steps of 0.001, each waiting at least one frame, mean the 0.56 rise takes at least 560
		// steps before running starts.
		float posAdd = 0.001f;
		while (true) {
			yield return new WaitForSeconds (0.005f);
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + posAdd, 0);
			if(transform.localPosition.y >= posY_StartRun)
			{
				startRun = true;
				break;
			}
		}
	}
}
