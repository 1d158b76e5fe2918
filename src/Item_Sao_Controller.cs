/*
 * Bouncing pickup. It rises 0.2 out of its spawn point, then hops sideways through
 * CharacterController2D, reversing when the brick-mask probe hits. It removes itself once it is
 * behind and below the camera's left edge. Awake samples the bottom edge, hooks controller events
 * and starts two coroutines named by decoded strings. startRun, set when the rise ends, gates
 * movement in Update.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class Item_Sao_Controller : MonoBehaviour {
	// movement config
	[HideInInspector]
	private float normalizedHorizontalSpeed;
	public LayerMask groundMaskBrick;
	public float gravity = -36f;
	public float runSpeed = 8.8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	private float postCamera_EnemyOutX;
	private float postCamera_EnemyOutY;
	
	private CharacterController2D _controller;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;
	private bool startRun;
	private float posY_StartRun;
	private float revertBrick = -0.21f;
	void Awake () {
		
		postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;
		posY_StartRun = transform.localPosition.y + 0.2f;
		_controller = GetComponent <CharacterController2D> ();
		
		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
		// With runSpeed 8.8 this gives a target horizontal speed of 0.22 × 8.8 = 1.936. Each turn
		// flips the sign.
		normalizedHorizontalSpeed = 0.22f;
		StartCoroutine (EncryptManager.getInstance ().decode("Dy4FNRYFMhweJAolPj8="));
		StartCoroutine (EncryptManager.getInstance ().decode("BSobHikFPS4jMQ=="));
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
	}
	#endregion
	
	
	void Update ()
	{
		if (startRun) {
			ItemStartRun();
		}
		
		// A vertical segment from 0.21 below to 0.211 above the centre, offset by revertBrick. A
		// hit flips speed, facing and probe side at once, so the probe stays on the leading side.
		RaycastHit2D hit_ = Physics2D.Linecast (new Vector3(transform.position.x - revertBrick, transform.position.y - 0.21f), new Vector3 (transform.position.x - revertBrick, transform.position.y + 0.211f), groundMaskBrick );
		Debug.DrawLine (new Vector3(transform.position.x - revertBrick, transform.position.y - 0.21f), new Vector3 (transform.position.x - revertBrick, transform.position.y + 0.211f), Color.blue);
		if (hit_.collider != null) {
			normalizedHorizontalSpeed = - normalizedHorizontalSpeed;
			transform.localScale = new Vector3(-transform.localScale.x, 		transform.localScale.y, 				transform.localScale.z);
			revertBrick *= -1;
		}
	}
	IEnumerator DestroyWhenOut ()
	{
		while (true) {
			yield return new WaitForSeconds (3.6f);
			postCamera_EnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 3.98f;
			// Runs every 3.6 s. Removal needs both x at or left of the camera's left edge minus
			// 3.98 and y at or below the bottom edge sampled in Awake.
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
		// Every grounded frame starts a new hop. With gravity -36, sqrt(1.2 × 36) ≈ 6.57 upward,
		// which peaks at about 43.2 / 72 = 0.6 above take-off.
		if( _controller.isGrounded )
			_velocity.y = Mathf.Sqrt( 1.2f * -gravity );
		
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );
		_velocity.y += gravity * Time.deltaTime;
		
		_controller.move( _velocity * Time.deltaTime );
		
		// grab our current _velocity to use as a base for all calculations
		_velocity = _controller.velocity;
		
	}
	IEnumerator Nam_MoveUp ()
	{
		// Steps of 0.001, each waiting at least one frame, mean the 0.2 rise takes at least 200
		// steps.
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
