/*
 * Runs one enemy whose kind, typeEnemy, picks its behaviour. Update does nothing until the
 * camera's right side plus 1.88 reaches the enemy. After that, EnemyStartRun moves it through the
 * CharacterController2D, and walkers turn around when a ledge probe finds no ground or a brick
 * probe hits something. Enemy4 has coroutines that step it between posEnemy4Min and posEnemy4Max
 * and a timed shooting loop. Death comes either by a head stomp, which flings the body with
 * physics, or through EnemyDie, which dispatches by kind. enemyDie both stops movement and holds
 * the Enemy2 shell state.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour {
	
	//Var Type Enemy
	public TypeEnemy typeEnemy;
	//Enemy 1
	public bool enemyCanDoiHuong;

	// movement config
	public float gravity = -25f; /// gia tri gravity nhan vat
	public float runSpeed = 6.8f; /// toc do ma nhan vat se chay
	public float groundDamping = 20f; /// how fast do we change direction? higher means faster
	public float inAirDamping = 5f;

	[HideInInspector]
	public float normalizedHorizontalSpeed;

	private CharacterController2D _controller;
	private tk2dSpriteAnimator _animator;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;

	private float postCamera_StartRun;
	private float postCamera_EnemyOutX;
	private float postCamera_EnemyOutY;

	public bool enemyDie = false;
	public float numScoreEnemyDie; /// score when  enemy die

	/// start enemy2 var
	private bool enemyRuaRunning;
	private bool enemyRuaIsVer2;

	/// <summary>
	/// Debounce for Enemy2Die; EnemyRuaReady sets it back to true 0.18 s after it is cleared, so
	/// one contact cannot toggle the shell twice.
	/// </summary>
	public bool enemyRuaReady = true;

	/// <summary>
	/// Set by the Enemy4 move coroutines to record the current direction; read when a shot is
	/// spawned.
	/// </summary>
	private bool enemy4Up = true;

	// start enemy 3
	public int posEnemy3FlyMax;

	// enemy 4
	public float posEnemy4Max;
	public float posEnemy4Min;
	public float posEnemyShootMin;
	public float posEnemyShootMax;

	/// <summary>
	/// Becomes true the first time the camera comes within range and is never reset; Enemy4
	/// shooting also requires it.
	/// </summary>
	private bool startRun;

	public LayerMask groundMask;
	private BoxCollider2D box2d; 
	/// <summary>
	/// Signed fraction of the box width where the ledge probe sits, measured as x minus width ×
	/// revert. At 0.38 while moving left, it lies on the leading (left) side. Its sign flips on
	/// every turn.
	/// </summary>
	private float revert = 0.38f; /// for diem cham nhan vat chay
	public LayerMask groundMaskBrick; /// mask ground brick

	/// <summary>
	/// At 0.56 of the width, the probe sits just past the half-width edge, so it meets a brick
	/// before the body does.
	/// </summary>
	private float revertBrick = 0.56f; /// for diem cham gach khi dinh vao
	//end enemy2 var

	void Awake()
	{
		box2d = GetComponent<BoxCollider2D> ();
		postCamera_StartRun = MainScene.Instance.postRightCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x + 0.58f;
		_animator = GetComponent<tk2dSpriteAnimator>();
		// listen to some events for illustration purposes
		_controller = GetComponent<CharacterController2D>();
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
		// Starts moving left at 0.12 × 6.8 = 0.816 units per second.
		normalizedHorizontalSpeed = -0.12f;
		StartCoroutine (EncryptManager.getInstance ().decode ("Dy4FNRYFMhweJAolPj8="));
		// typeEnemy comes from the serialized prefab value, which is already set when Awake runs.
		if (typeEnemy == TypeEnemy.Enemy4) {
			StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB1eFAYZNwE/Ow=="));
			StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB1eFBgCIBYeGCMZLhA="));
		}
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
		// A brick records this enemy as the one standing on it; OnTriggerExit2D clears that
		// record.
		if (col.CompareTag (EncryptManager.getInstance().decode ("CTkfIg8="))) {
			col.gameObject.GetComponent<Brick_Item_Controller> ().enemyOnBrick = gameObject;
		} else if (col.CompareTag (EncryptManager.getInstance().decode("DiUTLB0=")) || col.CompareTag (EncryptManager.getInstance().decode ("DiUTLB1Y"))) {
			// Only an Enemy2 shell that is running kills other enemies it touches.
			if (typeEnemy == TypeEnemy.Enemy2 && enemyRuaRunning) {
				PriraDor.SoundManager.EnemyDie ();
				col.GetComponent<EnemyController> ().EnemyDie_TriggerHead();
			}
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		// Clears only if the brick still points at this enemy, so a record left by another enemy
		// that entered later is kept.
		if (col.CompareTag (EncryptManager.getInstance().decode ("CTkfIg8=")) && col.gameObject.GetComponent<Brick_Item_Controller> ().enemyOnBrick == gameObject) {
			col.gameObject.GetComponent<Brick_Item_Controller> ().enemyOnBrick = null;
		}
	}
	#endregion

	void Update()
	{
		// A dying or shelled enemy stands still, because no movement runs while enemyDie is true.
		if (!enemyDie) {
			if (!startRun) {
				// Example: right post x 3 plus camera x 10 plus 1.88 gives 14.88, so an enemy at x
				// 14.5 starts moving this frame.
				postCamera_StartRun = MainScene.Instance.postRightCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x + 1.88f;
				if (postCamera_StartRun >= transform.localPosition.x) {
					EnemyStartRun ();
					startRun = true;
				}
			} else {
				EnemyStartRun ();
				//enemy 2
				if (enemyCanDoiHuong) {
					// Probe runs 0.28 down from the leading point; no collider there means there
					// is no ground ahead.
					RaycastHit2D _hit = Physics2D.Linecast (new Vector3(transform.position.x - box2d.size.x * revert, transform.position.y), new Vector3(transform.position.x - box2d.size.x * revert, transform.position.y - 0.28f), groundMask);
					if (_hit.collider == null) {
						// reverse direction and flip the image
						normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
						transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
						// Both offsets flip with the direction so the two probes stay on the new
						// leading side.
						revertBrick *= -1;
						revert *= -1;
					}
				}
				// Probe runs from 0.28 below to 0.10 above centre at the leading edge, and any
				// groundMaskBrick hit turns the enemy around.
				RaycastHit2D _hitBrick = Physics2D.Linecast (new Vector3(transform.position.x - box2d.size.x * revertBrick, transform.position.y - 0.28f), new Vector3(transform.position.x - box2d.size.x * revertBrick, transform.position.y + 0.10f), groundMaskBrick);
				if (_hitBrick.collider != null) {
					// reverse direction and flip the image
					normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
					transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
					revertBrick *= -1;
					revert *= -1;
				}
				//end enemy 2
			}
		}
	}

	IEnumerator DestroyWhenOut()
	{
		while (true) {
			yield return new WaitForSeconds (3.6f);
			// Example: left post x -3 plus camera x 10 minus 4.38 gives 2.62.
			postCamera_EnemyOutX = MainScene.Instance.postLeftCamera.localPosition.x + MainScene.Instance.cameraObj.localPosition.x - 4.38f;
			postCamera_EnemyOutY = MainScene.Instance.postLeftCamera.localPosition.y + MainScene.Instance.cameraObj.localPosition.y;
			// Leaving past the left edge or falling below the camera's left post marks the enemy
			// dead and removes it, which ends its movement and shooting.
			if (postCamera_EnemyOutX >= transform.localPosition.x || postCamera_EnemyOutY >= transform.localPosition.y) {
				enemyDie = true;
				Destroy (gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// Only Enemy1, Enemy2 and Enemy3 move here; Enemy4 moves through its own coroutines.
	/// </summary>
	void EnemyStartRun()
	{
		if (typeEnemy == TypeEnemy.Enemy3) {
			// Enemy3 hops on each landing. Random.Range(2, posEnemy3FlyMax) picks an integer below
			// the max; with h = 4 the speed is sqrt(4 × 25) = 10, which peaks 10² / 50 = 2 units
			// high, or h/2.
			if (_controller.isGrounded )
				_velocity.y = Mathf.Sqrt( Random.Range(2, posEnemy3FlyMax) * 1f * -gravity );

			float smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
			_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );
			_velocity.y += gravity * Time.deltaTime;
			_controller.move( _velocity * Time.deltaTime );
			_velocity = _controller.velocity;
		} else if ((typeEnemy == TypeEnemy.Enemy1) || (typeEnemy == TypeEnemy.Enemy2)) {
			if (_controller.isGrounded) {
				// Resetting vertical speed on the ground stops gravity from piling up while the
				// enemy walks.
				_velocity.y = 0;
			}
			float smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
			_velocity.x = Mathf.Lerp (_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
			_velocity.y += gravity * Time.deltaTime;
			_controller.move (_velocity * Time.deltaTime);
			_velocity = _controller.velocity;
		}
	}

	// All EnemyDie
	IEnumerator EnemyStartDestroy()
	{
		// Removal comes 1.1 s after the death call, which leaves time for the death animation or
		// the fling.
		yield return new WaitForSeconds (1.1f);
		Destroy (gameObject);
	}

	public void EnemyDie_TriggerHead() /// when player jump trigger head
	{
		// Set first so Update stops driving the controller before it is destroyed below.
		enemyDie = true;
		PriraDor.SoundManager.EnemyFly_Die ();
		if (typeEnemy == TypeEnemy.Enemy1) {
			MainScene.Instance.InstanceTextScore (100, transform.position);
		} else if (typeEnemy == TypeEnemy.Enemy2) {
			MainScene.Instance.InstanceTextScore (200, transform.position);
		} else if (typeEnemy == TypeEnemy.Enemy3) {
			MainScene.Instance.InstanceTextScore (300, transform.position);
			_animator.Play (EncryptManager.getInstance ().decode ("DiUTLB1ZFA8fJA=="));
		} else if (typeEnemy == TypeEnemy.Enemy4) {
			MainScene.Instance.InstanceTextScore (300, transform.position);
			_animator.Play (EncryptManager.getInstance ().decode ("DiUTLB1eFA8fJA=="));
			// As in Enemy4Die: movement, the shooting loop and a shot it has started stop here.
			StopCoroutine (EncryptManager.getInstance().decode ("DiUTLB1eFAYZNwE/Ow=="));
			StopCoroutine (EncryptManager.getInstance().decode ("DiUTLB1eFAYZNwEuJDwY"));
			StopCoroutine (EncryptManager.getInstance().decode ("DiUTLB1eFBgCIBYeGCMZLhA="));
			StopCoroutine (EncryptManager.getInstance().decode ("DiUTLB1eFBgeLgse"));
		}
		// With only bit 31 set, the controller stops colliding with the usual layers before it is
		// removed.
		_controller.platformMask = int.MinValue;
		transform.GetChild (0).gameObject.SetActive (false);
		GetComponent<BoxCollider2D> ().enabled = false;
		// Draws the falling body above the other sprites.
		GetComponent<tk2dSprite> ().SortingOrder = 5;
		Destroy (_controller);
		// Physics takes over: gravity, an up-right push and a clockwise spin make the body tumble
		// off the screen.
		GetComponent<Rigidbody2D> ().isKinematic = false;
		GetComponent<Rigidbody2D> ().gravityScale = 1;
		GetComponent<Rigidbody2D> ().AddForce (new Vector2 (15, 26));
		GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 1);
		GetComponent<Rigidbody2D> ().AddTorque (-126);
		StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB05PyoENSAPOD8ELh0="));
	}

	/// <summary>
	/// enemy2Left is used only by Enemy2, where it sets the direction a kicked shell travels.
	/// </summary>
	public void EnemyDie(bool enemy2Left) /// when enemy trigger with bullet or trigger with enemy
	{
		if (typeEnemy == TypeEnemy.Enemy1) {
			Enemy1Die ();
		} else if (typeEnemy == TypeEnemy.Enemy2) {
			Enemy2Die (enemy2Left);
		} else if(typeEnemy == TypeEnemy.Enemy3){
			Enemy3Die ();
		}else if(typeEnemy == TypeEnemy.Enemy4){
			Enemy4Die ();
		}
	}

	public void Enemy1Die() 
	{
		PriraDor.SoundManager.EnemyDie ();
		// The collider is turned off first so no further hits register during the 1.1 s before
		// removal.
		GetComponent<BoxCollider2D> ().enabled = false;
		transform.GetChild (0).gameObject.SetActive (false);
		enemyDie = true;
		MainScene.Instance.InstanceTextScore (100, transform.position);
		_animator.Play (EncryptManager.getInstance ().decode ("LiUTLB1bFCYXMVU1LyIT"));
		StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB05PyoENSAPOD8ELh0="));
	}
		
	public void Enemy3Die()
	{
		PriraDor.SoundManager.EnemyFly_Die ();
		GetComponent<BoxCollider2D> ().enabled = false;
		transform.GetChild (0).gameObject.SetActive (false);
		enemyDie = true;
		MainScene.Instance.InstanceTextScore (300, transform.position);
		_animator.Play (EncryptManager.getInstance ().decode ("DiUTLB1ZFA8fJA=="));
		StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB05PyoENSAPOD8ELh0="));
	}

	// Start Enemy2 Code -> Var Prefab

	// Star Enemy2 Die
	public void Enemy2Die(bool enemy2Left)
	{
		PriraDor.SoundManager.EnemyDie ();
		// The animation plays on every call, even when the debounce below ignores the hit.
		_animator.Play (EncryptManager.getInstance ().decode ("LiUTLB1YFCYXMVU1LyIT"));
		if (enemyRuaReady) {
			enemyRuaReady = false;
			// Walking Enemy2 turns into a still shell: the child collider shrinks to 0.51 × 0.48,
			// it stops moving and 200 points are awarded. A later hit on a running shell takes
			// this branch again and stops it.
			if (!enemyDie) {
				transform.GetChild (0).GetComponent<BoxCollider2D> ().offset = new Vector2 (0, -0.1f);
				transform.GetChild (0).GetComponent<BoxCollider2D> ().size = new Vector2 (0.51f, 0.48f);
				enemyDie = true;
				enemyRuaRunning = false;
				enemyRuaIsVer2 = true;
				MainScene.Instance.InstanceTextScore (200, transform.position);
			} else if(enemyDie){
				// A still shell is kicked: it moves again, kills enemies it touches, and at
				// runSpeed 32 travels 0.12 × 32 = 3.84 units per second.
				StartCoroutine (EncryptManager.getInstance().decode ("CCMXLwMPCSQOAgsGJyISJBY="));
				enemyDie = false; /// enemyDie = false -> Die: enemyDie = true
				enemyRuaRunning = true; /// for diem cham nhan vat chay
				runSpeed = 32; /// Tang toc do cua rua sau khi da bi giet
				// enemy2Left true forces a leftward direction; otherwise it goes right. The sprite
				// and probe offsets are flipped only when the direction actually changes.
				if (enemy2Left == true) {
					if (normalizedHorizontalSpeed > 0) {
						normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
						transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
						revertBrick *= -1;
						revert *= -1;
					}
				} else if (normalizedHorizontalSpeed < 0) {
					normalizedHorizontalSpeed = -normalizedHorizontalSpeed;
					transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y, transform.localScale.z);
					revertBrick *= -1;
					revert *= -1;
				}
			}
			StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB04PiokJAUOMg=="));
		}
	}

	IEnumerator EnemyRuaReady()
	{
		yield return new WaitForSeconds (0.18f);
		enemyRuaReady = true;
	}

	/// <summary>
	/// 0.31 s after it starts, sets the child collider to a thin 0.4 × 0.1 strip at offset 0.128.
	/// </summary>
	IEnumerator ChangeBoxCollider()
	{
		yield return new WaitForSeconds (0.31f);
		transform.GetChild (0).GetComponent<BoxCollider2D> ().offset = new Vector2 (0, 0.128f);
		transform.GetChild (0).GetComponent<BoxCollider2D> ().size = new Vector2 (0.4f, 0.1f);
	}

	// Enemy 4 funtion
	IEnumerator Enemy4_MoveUp()
	{
		// Steps 0.012 per wait; from 0 to a max of 1.2 that is 100 steps. Each wait lasts at least
		// one frame.
		float posAdd = 0.012f;
		enemy4Up = true;
		while (true) {
			yield return new WaitForSeconds (0.008f);
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + posAdd, 0);
			// At the top limit, another coroutine is started by a decoded name.
			if (transform.localPosition.y >= posEnemy4Max) {
				StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB1eFAYZNwEuJDwY"));
				break;
			}
		}
	}

	IEnumerator Enemy4_MoveDown()
	{
		enemy4Up = false;
		float posAdd = 0.012f;
		while (true) {
			yield return new WaitForSeconds (0.008f);
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y - posAdd, 0);
			if (transform.localPosition.y <= posEnemy4Min) {
				StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB1eFAYZNwE/Ow=="));
				break;
			}
		}
	}

	public void Enemy4Die()
	{
		GetComponent<BoxCollider2D> ().enabled = false;
		// Both movement coroutines are stopped by name, because they keep restarting each other;
		// so are the shooting loop and a shot it has already started.
		StopCoroutine (EncryptManager.getInstance().decode ("DiUTLB1eFAYZNwE/Ow=="));
		StopCoroutine (EncryptManager.getInstance().decode ("DiUTLB1eFAYZNwEuJDwY"));
		StopCoroutine (EncryptManager.getInstance().decode ("DiUTLB1eFBgCIBYeGCMZLhA="));
		StopCoroutine (EncryptManager.getInstance().decode ("DiUTLB1eFBgeLgse"));
		// Disabling the child and the collider stops further hits during the 1.1 s before removal.
		transform.GetChild (0).gameObject.SetActive (false);
		enemyDie = true;
		PriraDor.SoundManager.EnemyFly_Die ();
		MainScene.Instance.InstanceTextScore (300, transform.position);
		_animator.Play (EncryptManager.getInstance ().decode ("DiUTLB1eFA8fJA=="));
		StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB05PyoENSAPOD8ELh0="));
	}

	IEnumerator Enemy4_StartShoot()
	{
		while (true) {
			// Every 2.2 s, a shot is made only while the enemy's y lies within [posEnemyShootMin,
			// posEnemyShootMax] and it has started running.
			yield return new WaitForSeconds (2.2f);
			if (transform.localPosition.y >= posEnemyShootMin) {
				if (transform.localPosition.y <= posEnemyShootMax) {
					if (startRun) {
						StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB1eFBgeLgse"));
						_animator.Play (EncryptManager.getInstance ().decode ("DiUTLB1eFBgeLgse"));
						StartCoroutine (EncryptManager.getInstance ().decode ("DiUTLB1eFAoYKAkLPyIZLyIGMg=="));
					}
				}
			}
		}
	}

	IEnumerator Enemy4_Shoot()
	{
		// The projectile spawns 0.26 s after the shot is triggered.
		yield return new WaitForSeconds (0.26f);
		PriraDor.SoundManager.EnemyShoot ();
		GameObject bullet_ins = (GameObject)Instantiate (MainScene.Instance.bulletEnemy4, Vector3.zero, Quaternion.identity);
		Transform bullet_ins_trans = bullet_ins.transform;
		if (enemy4Up) {
			bullet_ins_trans.localPosition = new Vector3 (transform.localPosition.x - 0.6f, transform.localPosition.y - 0.18f, 0);
		} else {
			bullet_ins_trans.localPosition = new Vector3 (transform.localPosition.x - 0.6f, transform.localPosition.y - 0.18f, 0);
		}
		// The position above was set while the bullet had no parent, so it counts as world space;
		// assigning the parent afterwards keeps that world position.
		bullet_ins_trans.parent = MainScene.Instance.Ins_Obj_Parent.transform;
	}

	/// <summary>
	/// After 0.526 s, switches to another animation, named by a decoded string.
	/// </summary>
	IEnumerator Enemy4_AnimationFly()
	{
		yield return new WaitForSeconds (0.526f);
		_animator.Play (EncryptManager.getInstance ().decode ("DiUTLB1eFA0aOA=="));
	}
}
