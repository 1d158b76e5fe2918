/*
 * Drives a 2D platformer player each frame. Update reads the arrow keys or the on-screen button
 * flags kept on MainScene.Instance, smooths horizontal velocity, applies gravity and jumps, and
 * moves through the Prime31 CharacterController2D. It then makes the camera follow and clamps the
 * player to the camera's left edge. Button handlers registered in Start only set shared flags or
 * velocity, so the movement itself happens in Update. Line casts each frame detect enemy contacts
 * and head bumps, while trigger contacts handle pickups, the level-end object and damage, with
 * game-wide state in GameContex statics and timed resets run as coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prime31;
using PriraDor;

/// <summary>
/// Needs CharacterController2D, tk2dSpriteAnimator, BoxCollider2D, tk2dSprite and Rigidbody2D on
/// the same GameObject, since the methods fetch each of them with GetComponent.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [HideInInspector]
    private float normalizedHorizontalSpeed = 0;
    public CharacterController2D _controller;
    private tk2dSpriteAnimator _animator;
    /// <summary>
    /// Negative, so it accelerates downward. Update applies 80% of it per second (−25 × 0.8 = −20),
    /// and every jump speed is derived from its magnitude.
    /// </summary>
    public float gravity = -25f;
    public float runSpeed = 6f;
    public float groundDamping = 2f; // how fast do we change direction? higher means faster
    public float inAirDamping = 5f;
    /// <summary>
    /// Scales the launch speed sqrt(1.8 × jumpHeight × −gravity). With 2 and −25 that is sqrt(90) ≈
    /// 9.49; power changes set it to 1.2, giving sqrt(54) ≈ 7.35.
    /// </summary>
    public float jumpHeight = 2f;
    private RaycastHit2D _lastControllerColliderHit;
    /// <summary>
    /// Kept between frames. After each move it is overwritten with the controller's resulting
    /// velocity, so a collision that blocked movement also clears the stored speed.
    /// </summary>
    public Vector3 _velocity;
    /// <summary>
    /// Left boundary x that the player cannot move past. It is recomputed whenever the camera
    /// advances.
    /// </summary>
    private float postLeftCamera_Cache = 0;
    /// <summary>
    /// Fall-death height, fixed once in Awake from the camera offsets. Dropping below it sets
    /// playerDie unless a pipe sequence is running.
    /// </summary>
    private float postPlayer_DieY = 0;
    /// <summary>
    /// True during the window after losing power. While set, enemy contacts cause no damage and
    /// stomps give no bounce; Finish_BaoVe clears it.
    /// </summary>
    private bool baovePlayer = false;
    /// <summary>
    /// Once true, Update skips all movement and runs only its death branch.
    /// </summary>
    public bool playerDie = false;
    public GameObject bullet_Obj;
    private float yLineCastChange = 0;
    /// <summary>
    /// Shot cooldown flag: cleared on each shot and restored by ReadyShootAgain after 0.268 s.
    /// </summary>
    private bool readyShootAgain = true;
    /// <summary>
    /// True while the shoot button is held. Update plays the shooting clip after the movement
    /// clips, so this clip wins for as long as the button is held.
    /// </summary>
    private bool isShoot = false;
    /// <summary>
    /// Marks that a hold boost was already applied during the current hold, which stops
    /// Btn_PlayerJumpPress from applying it twice. Cleared on release.
    /// </summary>
    private bool isPlayerJumpX2 = false;
    /// <summary>
    /// Armed only by a jump press made while grounded. A head bump or a button release disarms the
    /// hold boost.
    /// </summary>
    public bool isOkPressX2 = false;
    /// <summary>
    /// Counts onPressed calls since the last release; the hold boost triggers on exactly the
    /// twelfth call.
    /// </summary>
    private int timePressJump = 0;
    /// <summary>
    /// Pipe object that the down button acts on; while it is null, the down button does nothing.
    /// </summary>
    public GameObject matCongTrigger;
    /// <summary>
    /// Set when entering a pipe, so the fall-death check in Update does not fire as the player
    /// sinks out of view.
    /// </summary>
    private bool isTriggerMatCong = false;
    public GameObject shieldObj;
    /// <summary>
    /// Double-tap window. A grounded jump press sets it and ReadyJumpX2Again clears it 0.268 s
    /// later, so a second press inside that window applies the tap boost.
    /// </summary>
    private bool jumpX2ClickDup = false;
    /// <summary>
    /// Caches components and subscribes to the controller events. MainScene.Instance must already
    /// exist here, because the death height is read from its camera objects.
    /// </summary>
    void Awake()
    {
        // The death line sits 0.5 below the sum of the camera's local y and its left marker's
        // local y.
        postPlayer_DieY = MainScene.Instance.postLeftCamera.transform.localPosition.y + MainScene.Instance.cameraObj.transform.localPosition.y - 0.5f;
        _animator = GetComponent<tk2dSpriteAnimator>();
        _controller = GetComponent<CharacterController2D>();
        // listen to some events for illustration purposes
        _controller.onControllerCollidedEvent += onControllerCollider;
        _controller.onTriggerEnterEvent += onTriggerEnterEvent;
        _controller.onTriggerExitEvent += onTriggerExitEvent;
    }
    /// <summary>
    /// Registers the on-screen button callbacks. onDown and onUp toggle flags on
    /// MainScene.Instance, and onPressed feeds the hold-boost counter.
    /// </summary>
    void Start()
    {
        // The initial left bound uses a 0.198 margin; later recomputations in Update use 0.1.
        postLeftCamera_Cache = MainScene.Instance.postLeftCamera.transform.localPosition.x + MainScene.Instance.cameraObj.transform.localPosition.x + 0.198f;

        ///Button
        MainScene.Instance.btn_PlayerLeft.onDown.AddListener(Btn_PlayerLeftDown);
		MainScene.Instance.btn_PlayerRight.onDown.AddListener(Btn_PlayerRightDown);
        MainScene.Instance.btn_PlayerJump.onDown.AddListener(Btn_PlayerJumpDown);
        MainScene.Instance.btn_PlayerDown.onDown.AddListener(Btn_PlayerDownDown);
        MainScene.Instance.btn_PlayerShoot.onDown.AddListener(Btn_PlayerShootDown);

        MainScene.Instance.btn_PlayerLeft.onUp.AddListener(Btn_PlayerLeftUp);
        MainScene.Instance.btn_PlayerRight.onUp.AddListener(Btn_PlayerRightUp);
        MainScene.Instance.btn_PlayerJump.onUp.AddListener(Btn_PlayerJumptUp);
        MainScene.Instance.btn_PlayerJump.onPressed.AddListener(Btn_PlayerJumpPress);
        MainScene.Instance.btn_PlayerDown.onUp.AddListener(Btn_PlayerDownUp);
        MainScene.Instance.btn_PlayerShoot.onUp.AddListener(Btn_PlayerShootUp);
    }

    #region Event Listeners

    void onControllerCollider(RaycastHit2D hit)
    {
        // bail out on plain old ground hits cause they arent very interesting
        if (hit.normal.y == 1f)
            return;
    }

    void onTriggerEnterEvent(Collider2D col)
    {
    }

    void onTriggerExitEvent(Collider2D col)
    {
    }

    #endregion

    /// <summary>
    /// Dispatches on the other collider's tag. The first three branches are pickups that score 1000
    /// and destroy the object, the fourth ends the level, and the last pair of tags are harmful
    /// contacts; any other tag is ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == EncryptManager.getInstance().decode("BSobHjQCJCURNQs="))
        {
            PriraDor.SoundManager.ToSupper();
            GameContex.isSupperMario = true;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.06f, 0f);
            MainScene.Instance.InstanceTextScore(1000, col.transform.position);
            _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFDgDMRQPORQcNAka"));
			// Jump height drops from the default 2 to 1.2 here, so the launch speed goes from
			// about 9.49 to 7.35.
			jumpHeight = 1.2f;
            Destroy(col.gameObject);
            // Spawns the effect, parents it to the player and zeroes its local position, so it
            // plays centred on the player and moves with them.
            GameObject _Ins_Obj_Effect_An_Item = (GameObject)Instantiate(MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
            Transform _Ins_Obj_Transform = _Ins_Obj_Effect_An_Item.transform;
            _Ins_Obj_Transform.parent = this.transform;
            _Ins_Obj_Transform.localPosition = Vector3.zero;
        }
        else if (col.tag == EncryptManager.getInstance().decode("AyQX"))
        {
            // If the player is already powered (isSupperMario), this pickup unlocks shooting.
            // Otherwise it only powers up, as in the first branch but with a 0.05 lift.
            if (GameContex.isSupperMario)
            {
                PriraDor.SoundManager.Trigger_Item();
                GameContex.isShooting = true;
                MainScene.Instance.InstanceTextScore(1000, col.transform.position);
                _animator.Play(EncryptManager.getInstance().decode("KT4aLQEeFCEDLBQ="));
            }
            else
            {
                PriraDor.SoundManager.ToSupper();
                GameContex.isSupperMario = true;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.05f, 0f);
                MainScene.Instance.InstanceTextScore(1000, col.transform.position);
                _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFDgDMRQPORQcNAka"));
				jumpHeight = 1.2f;
            }
            // The pickup is destroyed and the effect spawned in both cases.
            Destroy(col.gameObject);
            GameObject _Ins_Obj_Effect_An_Item = (GameObject)Instantiate(MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
            Transform _Ins_Obj_Transform = _Ins_Obj_Effect_An_Item.transform;
            _Ins_Obj_Transform.parent = this.transform;
            _Ins_Obj_Transform.localPosition = Vector3.zero;
        }
        else if (col.tag == EncryptManager.getInstance().decode("GCoZ"))
        {/// SAO
            PriraDor.SoundManager.Trigger_Item();
            // The global shield flag read by the enemy checks in Update is set here; the coroutine
            // is started by a decoded name.
            GameContex.isShield = true;
            MainScene.Instance.InstanceTextScore(1000, col.transform.position);
            _animator.Play(EncryptManager.getInstance().decode("OD8XMzsAPiYG"));
            Destroy(col.gameObject);
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.05f, 0f);
            StartCoroutine(EncryptManager.getInstance().decode("GS4bLhIPGCMfJAgOGD8XMw=="));

            GameObject _Ins_Obj_Effect_An_Item = (GameObject)Instantiate(MainScene.Instance.effectAnItem, Vector3.zero, Quaternion.identity);
            Transform _Ins_Obj_Transform = _Ins_Obj_Effect_An_Item.transform;
            _Ins_Obj_Transform.parent = this.transform;
            _Ins_Obj_Transform.localPosition = Vector3.zero;
        }
        else if (col.tag == EncryptManager.getInstance().decode("CCQCAgs="))
        {
            PriraDor.SoundManager.KeoCo();
            // Finds the object named by a decoded prefix followed by the current level number,
            // e.g. level 3 appends "3". GameObject.Find returns null when no object has that name.
            GameObject _Tau = GameObject.Find(EncryptManager.getInstance().decode("Byo1LigPPS4a") + GameContex.curLevel);
            _Tau.GetComponent<CotCoControler>().LaCo_MoveDown();
            StartCoroutine(EncryptManager.getInstance().decode("GycXOAEYHCIY"));
            // nextLevel becomes curLevel + 1, e.g. level 4 sets 5.
            GameContex.nextLevel = GameContex.curLevel + 1;
        }
        else if (col.tag == EncryptManager.getInstance().decode("AyQXAAo+IyIC") || col.tag == EncryptManager.getInstance().decode("CT4aLQEeDiUTLB0="))
        {
            // Contact during the post-hit window is ignored entirely.
            if (!baovePlayer)
            {
				if (GameContex.isShield)
				{
					// With the shield, the enemy dies instead of the player. This expects an
					// EnemyHoaController on the collider's object.
					col.gameObject.GetComponent<EnemyHoaController>().EnemyHoa_Die();
				}
				else
				{
	                // Any unshielded hit removes shooting first.
	                GameContex.isShooting = false;
	                if (GameContex.isSupperMario)
	                {
	                    // A powered player shrinks instead of dying, then enters the protection
	                    // window with shieldObj shown.
	                    _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFCYfLw01Ii8aJA=="));
	                    GameContex.isSupperMario = false;
	                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 0.05f, 0f);
	                    PriraDor.SoundManager.ToSmall();
	                    jumpHeight = 1.2f;
	                    baovePlayer = true;
	                    shieldObj.SetActive(true);
	                    StartCoroutine(EncryptManager.getInstance().decode("DSIYKBcCFAkXLjIP"));
	                }
	                else
	                {
	                    // Death: the collider and character controller are removed and the
	                    // Rigidbody2D is made dynamic with gravity, so physics launches the body
	                    // up and right with spin and lets it fall. Sorting order 5 draws it over
	                    // lower-ordered sprites.
	                    GetComponent<BoxCollider2D>().enabled = false;
	                    GetComponent<tk2dSprite>().SortingOrder = 5;
	                    playerDie = true;
	                    Destroy(_controller);
	                    GetComponent<Rigidbody2D>().isKinematic = false;
	                    GetComponent<Rigidbody2D>().gravityScale = 1.0f;
	                    GetComponent<Rigidbody2D>().AddForce(new Vector2(5.0f, 6.0f));
	                    GetComponent<Rigidbody2D>().velocity = new Vector2(1.0f, 3f);
	                    GetComponent<Rigidbody2D>().AddTorque(-26);
	                }
				}
            }
        }
    }

    /// <summary>
    /// Ends the protection window one second after it starts, by hiding shieldObj and clearing
    /// baovePlayer.
    /// </summary>
    private IEnumerator Finish_BaoVe()
    {
        yield return new WaitForSeconds(1f);
        shieldObj.SetActive(false);
        baovePlayer = false;
    }

    /// <summary>
    /// For a living player, runs each frame in a fixed order: ground reset, input and animation,
    /// jump, smoothing and gravity, move, camera follow and left clamp, fall-death check, enemy
    /// casts, then head casts. The casts use the position after the move.
    /// </summary>
    void Update()
    {
        if (!playerDie)
        {
            // Clears vertical speed on the ground so gravity does not keep accumulating while
            // standing.
            if (_controller.isGrounded)
                _velocity.y = 0;
            // Right takes precedence: if both directions are held, only this branch runs.
            if (Input.GetKey(KeyCode.RightArrow) || MainScene.Instance.isPlayerRight)
            {
                normalizedHorizontalSpeed = 0.66f;
                // Facing is the sign of localScale.x. Flipping it mirrors the sprite, and shooting
                // and stomps read it back.
                if (transform.localScale.x < 0f)
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

                if (_controller.isGrounded)
                {
                    // On the ground, the animation priority is shield, then shooting, then
                    // powered, then small.
                    if (GameContex.isShield)
                        _animator.Play(EncryptManager.getInstance().decode("OD8XMzsYPiU="));
                    else if (GameContex.isShooting)
                        _animator.Play(EncryptManager.getInstance().decode("KT4aLQEeFDkDLw=="));
                    else if (GameContex.isSupperMario)
                        _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFDgDMRQPORQENAo="));
                    else
                        _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFCYfLw01OT4Y"));
                }
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || MainScene.Instance.isPlayerLeft)
            {
                normalizedHorizontalSpeed = -0.66f;
                if (transform.localScale.x > 0f)
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);

                if (_controller.isGrounded)
                {
                    if (GameContex.isShield)
                        _animator.Play(EncryptManager.getInstance().decode("OD8XMzsYPiU="));
                    else if (GameContex.isShooting)
                        _animator.Play(EncryptManager.getInstance().decode("KT4aLQEeFDkDLw=="));
                    else if (GameContex.isSupperMario)
                        _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFDgDMRQPORQENAo="));
                    else
                        _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFCYfLw01OT4Y"));
                }
            }
            else
            {
                normalizedHorizontalSpeed = 0;

                if (_controller.isGrounded)
                {
                    // Standing still on the ground cuts horizontal speed at once, instead of
                    // letting the Lerp ease it down.
                    _velocity.x = 0;
                    if (GameContex.isShield)
                        _animator.Play(EncryptManager.getInstance().decode("OD8XMzsDLycT"));
                    else if (GameContex.isShooting)
                        _animator.Play(EncryptManager.getInstance().decode("KT4aLQEeFCISLQE="));
                    else if (GameContex.isSupperMario)
                        _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFDgDMRQPORQfJQgP"));
                    else
                        _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFCYfLw01Ii8aJA=="));
                }
            }

            if (isShoot)
            {
                _animator.Play(EncryptManager.getInstance().decode("KT4aLQEeFDgeLgse"));
            }

            // we can only jump whilst grounded
            if ((_controller.isGrounded && Input.GetKeyDown(KeyCode.UpArrow)) || (_controller.isGrounded && MainScene.Instance.isPlayerJump))
            {
                if (GameContex.isShield)
                    _animator.Play(EncryptManager.getInstance().decode("OD8XMzsAPiYG"));
                else if (GameContex.isShooting)
                    _animator.Play(EncryptManager.getInstance().decode("KT4aLQEeFCEDLBQ="));
                else if (GameContex.isSupperMario)
                    _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFDgDMRQPORQcNAka"));
                else
                    _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFCYfLw01IT4bMQ=="));

                // With h = 2 and g = −25 the launch speed is sqrt(90) ≈ 9.49. The button flag is
                // then cleared, so a held button does not jump again on landing.
                _velocity.y = Mathf.Sqrt(1.8f * jumpHeight * -gravity);
                MainScene.Instance.isPlayerJump = false;
            }
            // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
            var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
            // The Lerp factor is deltaTime × damping. At 60 fps on the ground, t ≈ 0.0167 × 2 =
            // 0.033, so from rest toward 3.96 the first frame reaches about 0.13.
            _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
            // With the default gravity this is −20 units/s².
            _velocity.y += gravity * 0.8f * Time.deltaTime;
            // allow jumping through one way platforms
            if (_controller.isGrounded && (Input.GetKey(KeyCode.DownArrow)))
            {
                // Triples the y speed, which gravity has just made negative unless a jump was set
                // this frame. The one-way flag lets this single move pass through such platforms.
                _velocity.y *= 3;
                _controller.ignoreOneWayPlatformsThisFrame = true;
            }
            // The controller takes a displacement, so velocity is scaled by the frame time here.
            _controller.move(_velocity * Time.deltaTime);
            // The camera only advances while the player is not moving left and has reached the
            // camera's x, so the camera x never decreases.
            if (normalizedHorizontalSpeed >= 0)
            {
                if (gameObject.transform.localPosition.x >= MainScene.Instance.cameraObj.transform.localPosition.x)
                {
                    MainScene.Instance.cameraObj.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, MainScene.Instance.cameraObj.transform.localPosition.y, -10f);

                    // The left bound is recomputed from the camera: marker x + camera x + 0.1.
                    postLeftCamera_Cache = MainScene.Instance.postLeftCamera.transform.localPosition.x + MainScene.Instance.cameraObj.transform.localPosition.x + 0.1f;
                }
            }
            // Snaps the player back onto the bound instead of letting them leave the screen on the
            // left.
            if (gameObject.transform.localPosition.x < postLeftCamera_Cache)
            {
                gameObject.transform.localPosition = new Vector3(postLeftCamera_Cache, gameObject.transform.localPosition.y, 0f);
            }
            // Reads back the velocity the controller actually achieved, e.g. a wall hit leaves x
            // at 0.
            _velocity = _controller.velocity;
            if (transform.localPosition.y < postPlayer_DieY && !isTriggerMatCong)
            {
                playerDie = true;
            }

            #region xét chạm quái

            // Three vertical casts against the enemy layer mask, at x offsets +0.126, 0 and −0.126
            // (k = −1, 0, 1). Each runs from 0.21 above to 0.438 below the player.
            for (int k = -1; k < 2; k++)
            {
                RaycastHit2D _hitinfoIsEnemy = Physics2D.Linecast(new Vector2(transform.position.x - 0.126f * k, transform.position.y + 0.21f), new Vector2(transform.position.x - 0.126f * k, transform.position.y - 0.438f), MainScene.Instance.layerEnemy);
                Debug.DrawLine(new Vector2(transform.position.x - 0.126f * k, transform.position.y + 0.21f), new Vector2(transform.position.x - 0.126f * k, transform.position.y - 0.438f), Color.blue);
                if (_hitinfoIsEnemy && _hitinfoIsEnemy.collider != null)
                {
                    // For layer 14 objects with the decoded tag, the EnemyController is read from
                    // the collider's parent.
                    if (_hitinfoIsEnemy.collider.transform.gameObject.layer == 14 && _hitinfoIsEnemy.collider.transform.gameObject.tag == EncryptManager.getInstance().decode("Iy4XJTsPJS4bOA=="))
                    {
                        // The condition reduces to: the player is airborne, or the enemy is
                        // already dead.
                        if (((!_controller.isGrounded && !_hitinfoIsEnemy.collider.transform.parent.GetComponent<EnemyController>().enemyDie) || _hitinfoIsEnemy.collider.transform.parent.GetComponent<EnemyController>().enemyDie))
                        {
                            if (!GameContex.isShield && !baovePlayer)
                            {
                                // Stomp bounce speed is sqrt(0.268 × h × −g), e.g. sqrt(0.268 × 2
                                // × 25) ≈ 3.66 at default height. The extra move applies part of
                                // it in this same frame.
                                _velocity.y = Mathf.Sqrt(0.268f * jumpHeight * -gravity);
                                _controller.move(_velocity * Time.deltaTime);
                                if (!playerDie)
                                {
                                    // The flag passed to EnemyDie is true when the player faces
                                    // left (negative scale).
                                    if (transform.localScale.x < 0f)
                                        _hitinfoIsEnemy.collider.transform.parent.GetComponent<EnemyController>().EnemyDie(true);
                                    else
                                        _hitinfoIsEnemy.collider.transform.parent.GetComponent<EnemyController>().EnemyDie(false);
                                }
                            }
                            else if (GameContex.isShield)
                            {
                                _hitinfoIsEnemy.collider.transform.parent.GetComponent<EnemyController>().EnemyDie_TriggerHead();
                            }
                            continue;
                        }
                    }
                    else if (_hitinfoIsEnemy.collider.transform.gameObject.layer == 11)
                    {
                        // For layer 11 contacts with either decoded tag, EnemyController sits on
                        // the collider's own object, not on its parent.
                        if (_hitinfoIsEnemy.collider.transform.gameObject.tag == EncryptManager.getInstance().decode("DiUTLB0=") || _hitinfoIsEnemy.collider.transform.gameObject.tag == EncryptManager.getInstance().decode("DiUTLB1Y"))
                        {
                            // A shielded player kills the enemy here; the damage check below still
                            // runs but skips an enemy whose enemyDie is set.
                            if (GameContex.isShield)
                                _hitinfoIsEnemy.collider.transform.gameObject.GetComponent<EnemyController>().EnemyDie_TriggerHead();
                            if (!baovePlayer && !_hitinfoIsEnemy.collider.transform.gameObject.GetComponent<EnemyController>().enemyDie)
                            {
                                // Same shrink-or-die outcome as the trigger path in
                                // OnTriggerEnter2D, but without the 0.05 lift.
                                GameContex.isShooting = false;
                                if (GameContex.isSupperMario)
                                {
                                    _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFCYfLw01Ii8aJA=="));
                                    PriraDor.SoundManager.ToSmall();
                                    GameContex.isSupperMario = false;
                                    jumpHeight = 1.2f;
                                    baovePlayer = true;
                                    shieldObj.SetActive(true);
                                    StartCoroutine(EncryptManager.getInstance().decode("DSIYKBcCFAkXLjIP"));
                                }
                                else
                                {
                                    if (!_hitinfoIsEnemy.collider.transform.gameObject.GetComponent<EnemyController>().enemyDie)
                                    {
                                        playerDie = true;
                                        GetComponent<BoxCollider2D>().enabled = false;
                                        GetComponent<tk2dSprite>().SortingOrder = 5;
                                        Destroy(_controller);
                                        GetComponent<Rigidbody2D>().isKinematic = false;
                                        GetComponent<Rigidbody2D>().gravityScale = 1.0f;
                                        GetComponent<Rigidbody2D>().AddForce(new Vector2(5.0f, 6.0f));
                                        GetComponent<Rigidbody2D>().velocity = new Vector2(1.0f, 3f);
                                        GetComponent<Rigidbody2D>().AddTorque(-26);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion

            #region xét chạm đầu Brick - Item
            // Three casts against the head-trigger mask: k = −1 at the centre from 0.31, and k = 0
            // and 1 at ±0.155 from 0.2898. Each ends 0.11 above the player's origin.
            for (int k = -1; k < 2; k++)
            {
                float _yLineCast = 0;
                if (k == -1)
                    _yLineCast = 0.31f;
                else
                    _yLineCast = 0.2898f;

                float _xLineCastChange = 0;
                if (k == -1)
                    _xLineCastChange = 0;
                else if (k == 0)
                    _xLineCastChange = 0.155f;
                else
                    _xLineCastChange = -0.155f;

                Debug.DrawLine(new Vector3(transform.position.x + _xLineCastChange, transform.position.y + _yLineCast), new Vector3(transform.position.x + _xLineCastChange, transform.position.y + 0.18f), Color.white);
                RaycastHit2D _hitinfo = Physics2D.Linecast(new Vector3(transform.position.x + _xLineCastChange, transform.position.y + _yLineCast), new Vector3(transform.position.x + _xLineCastChange, transform.position.y + 0.11f), MainScene.Instance.mask_HeadTrigger);
                if (_hitinfo.collider != null)
                {
                    if (_hitinfo.collider.transform.gameObject.tag == EncryptManager.getInstance().decode("CTkfIg8="))
                    {
                        // A hit on this tag disarms both boosted-jump paths, so a head bump ends
                        // any pending boost.
                        isOkPressX2 = false;
                        jumpX2ClickDup = false;
                        // readyHead is a shared gate on MainScene.Instance allowing one bump per
                        // window; ReadyHead reopens it 0.38 s after it starts.
                        if (MainScene.Instance.readyHead)
                        {
                            // Stops sideways motion and notifies the block. The enemy and
                            // namOnBrick item resting on it are only touched while het_item is
                            // false, and either reference may be null.
                            _velocity.x = 0f;
                            _hitinfo.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().TriggerHead();
                            if (!_hitinfo.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().het_item)
                            {
                                if (_hitinfo.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick != null)
                                {
                                    _hitinfo.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().enemyOnBrick.GetComponent<EnemyController>().EnemyDie_TriggerHead();
                                }

                                if (_hitinfo.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick != null)
                                {
                                    _hitinfo.collider.transform.gameObject.GetComponent<Brick_Item_Controller>().namOnBrick.GetComponent<Item_Nam_Controller>().Change_normalizedHorizontalSpeed();
                                }
                            }
                            MainScene.Instance.readyHead = false;
                            StartCoroutine(EncryptManager.getInstance().decode("GS4XJR0iLioS"));
                        }
                    }
                }
            }
            #endregion

        }
        else
        {
            // Death branch: runs every frame once playerDie is set, replaying the death clip and
            // starting a coroutine by decoded name each time.
            _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFCYfLw01LyIT"));
            StartCoroutine(EncryptManager.getInstance().decode("GycXOAEYDyIT"));
        }
    }

    /// <summary>
    /// Reopens the shared head-bump gate after 0.38 s.
    /// </summary>
    private IEnumerator ReadyHead()
    {
        yield return new WaitForSeconds(0.38f);
        MainScene.Instance.readyHead = true;
    }

    /// <summary>
    /// After 15 s, starts a coroutine by decoded name and restores the idle clip. The shield is not
    /// considered here, so the choice is between shooting, powered and small.
    /// </summary>
    private IEnumerator RemoveShieldStar()
    {
        yield return new WaitForSeconds(15f);
        StartCoroutine(EncryptManager.getInstance().decode("GCMfJAgOGD8XMzs+JA0XLRcP"));
        if (GameContex.isShooting)
            _animator.Play(EncryptManager.getInstance().decode("KT4aLQEeFCISLQE="));
        else if (GameContex.isSupperMario)
            _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFDgDMRQPORQfJQgP"));
        else
            _animator.Play(EncryptManager.getInstance().decode("OycXOAEYFCYfLw01Ii8aJA=="));
    }

    /// <summary>
    /// Clears the global shield flag one second after it starts.
    /// </summary>
    private IEnumerator ShieldStar_ToFalse()
    {
        yield return new WaitForSeconds(1f);
        GameContex.isShield = false;
    }

    #region button
    /// <summary>
    /// Button handlers only set flags on MainScene.Instance, which Update then reads. Presses are
    /// ignored while isStopClick is set; releases are not.
    /// </summary>
    public void Btn_PlayerLeftDown()
    {
        if (!MainScene.Instance.isStopClick)
        {
            MainScene.Instance.isPlayerLeft = true;
            PriraDor.SoundManager.PlayClickButton();
        }
    }
    public void Btn_PlayerLeftUp()
    {
        MainScene.Instance.isPlayerLeft = false;
    }

    public void Btn_PlayerRightDown()
    {
        if (!MainScene.Instance.isStopClick)
        {
            PriraDor.SoundManager.PlayClickButton();
            MainScene.Instance.isPlayerRight = true;
        }
    }
    public void Btn_PlayerRightUp()
    {
        MainScene.Instance.isPlayerRight = false;
    }

    public void Btn_PlayerDownDown()
    {
        // Pipe entry requires a pipe object. isDoc is checked before isNgang, and if neither is
        // set, only the click sound plays. A chosen pipe sets nextLevel from its numLevelNext and
        // locks further input.
        if (!MainScene.Instance.isStopClick && matCongTrigger != null)
        {
            PriraDor.SoundManager.PlayClickButton();
            if (matCongTrigger.GetComponent<MatCongController>().isDoc)
            {
                PlayerTrigger_CongDoc();
                GameContex.nextLevel = matCongTrigger.GetComponent<MatCongController>().numLevelNext;
                MainScene.Instance.isStopClick = true;
            }
            else if (matCongTrigger.GetComponent<MatCongController>().isNgang)
            {
                PlayerTrigger_CongNgang();
                GameContex.nextLevel = matCongTrigger.GetComponent<MatCongController>().numLevelNext;
                MainScene.Instance.isStopClick = true;
            }
        }
    }
    public void Btn_PlayerDownUp()
    {
        MainScene.Instance.isPlayerRight = false;
    }

    /// <summary>
    /// Order matters: the double-tap check runs before the grounded check. The first grounded press
    /// only arms the window, and a second press within it applies the boost.
    /// </summary>
    public void Btn_PlayerJumpDown()
    {
        if (!MainScene.Instance.isStopClick)
        {
            if (jumpX2ClickDup)
            {
                // Tap boost: sqrt(2.1383998 × 25) ≈ 7.31 units/s, minus one frame of the same 80%
                // gravity that Update applies.
                _velocity.y = Mathf.Sqrt(2.1383998f * -gravity);
                _velocity.y += gravity * 0.8f * Time.deltaTime;
                isPlayerJumpX2 = true;
                isOkPressX2 = false;
                PriraDor.SoundManager.BigJump();
                jumpX2ClickDup = false;
            }
            // Arms both boost paths and starts the named coroutine that closes the tap window.
            if (_controller.isGrounded)
            {
				isOkPressX2 = true;
				jumpX2ClickDup = true;
				// nạp jump X2
				StartCoroutine(EncryptManager.getInstance().decode("GS4XJR0gPiYGGVYrLCofLw=="));
				PriraDor.SoundManager.Jump();
            }
            // Always requests a normal jump; Update acts on the request only while grounded.
            MainScene.Instance.isPlayerJump = true;
        }
    }

    /// <summary>
    /// Closes the double-tap window 0.268 s after a grounded press.
    /// </summary>
    private IEnumerator ReadyJumpX2Again()
    {
        yield return new WaitForSeconds(0.268f);
        jumpX2ClickDup = false;
    }

    /// <summary>
    /// The hold boost fires once per hold, on the twelfth onPressed call, and only if the hold
    /// began with a grounded press. It sets sqrt(2.0484 × 25) ≈ 7.16 units/s.
    /// </summary>
    public void Btn_PlayerJumpPress()
    {
        timePressJump++;
        if (!MainScene.Instance.isStopClick && timePressJump == 12 && !isPlayerJumpX2 && isOkPressX2)
        {
            _velocity.y = Mathf.Sqrt(2.0484f * -gravity);
            _velocity.y += gravity * 0.8f * Time.deltaTime;
            isPlayerJumpX2 = true;
            isOkPressX2 = false;
            PriraDor.SoundManager.BigJump();
        }
    }
    /// <summary>
    /// Release resets every hold-related value, so the next press starts counting from zero.
    /// </summary>
    public void Btn_PlayerJumptUp()
    {
        isOkPressX2 = false;
        MainScene.Instance.isPlayerJump = false;
        isPlayerJumpX2 = false;
        timePressJump = 0;
    }

    /// <summary>
    /// A shot fires only when input is not locked, shooting is unlocked and the cooldown has
    /// passed.
    /// </summary>
    public void Btn_PlayerShootDown()
    {
        if (!MainScene.Instance.isStopClick && GameContex.isShooting && readyShootAgain)
        {
            GameObject _Ins_Obj_Bullet = (GameObject)Instantiate(bullet_Obj, Vector3.zero, Quaternion.identity);
            Transform _Ins_Obj_Transform = _Ins_Obj_Bullet.transform;
            PriraDor.SoundManager.PlayerShoot();
            isShoot = true;
            // Bullet direction and spawn side follow facing: speed ±0.68, placed ±0.2 in x and
            // 0.16 below the player's local position.
            if (transform.localScale.x < 0f)
            {
                _Ins_Obj_Bullet.GetComponent<BulletPlayer_Controller>().normalizedHorizontalSpeed = -0.68f;
                _Ins_Obj_Transform.localPosition = new Vector3(transform.localPosition.x - 0.2f, transform.localPosition.y - 0.16f, 0f);
            }
            else
            {
                _Ins_Obj_Bullet.GetComponent<BulletPlayer_Controller>().normalizedHorizontalSpeed = 0.68f;
                _Ins_Obj_Transform.localPosition = new Vector3(transform.localPosition.x + 0.2f, transform.localPosition.y - 0.16f, 0f);
            }
            // The position was set while the bullet had no parent. Assigning the parent afterwards
            // keeps that world position.
            _Ins_Obj_Transform.parent = MainScene.Instance.Ins_Obj_Parent.transform;
            readyShootAgain = false;
            StartCoroutine(EncryptManager.getInstance().decode("GS4XJR05IyQZNSUNKiIY"));
        }
    }
    public void Btn_PlayerShootUp()
    {
        isShoot = false;
    }
    private IEnumerator ReadyShootAgain()
    {
        yield return new WaitForSeconds(0.268f);
        readyShootAgain = true;
    }
    #endregion

    /// <summary>
    /// The body runs only if input is not already locked, and it locks input first, so starting
    /// this again while it waits does nothing.
    /// </summary>
    private IEnumerator PlayerDie()
    {
        if (!MainScene.Instance.isStopClick)
        {
            MainScene.Instance.isStopClick = true;
            StartCoroutine(EncryptManager.getInstance().decode("GCMZNiYDLAkXLwoPOQoSLAsO"));
            GameContex.numLifes--;
            GameContex.isSupperMario = false;
            GameContex.isShooting = false;
            GameContex.isShield = false;
            Debug.LogError(EncryptManager.getInstance().decode("DCobJCcFJT8TOUoEPiY6KAIPOGs=") + GameContex.numLifes);
            // Below zero the run resets, e.g. 0 lives → −1 → level 1, zero coins and score, and 6
            // lives. The scene reload follows 1.6 s later either way.
            if (GameContex.numLifes < 0)
            {
                PriraDor.SoundManager.GameOver();
                GameContex.curLevel = 1;
                GameContex.numCoin = 0;
                GameContex.numScore = 0;
                GameContex.numLifes = 6;
            }
            else
            {
                PriraDor.SoundManager.PlayerDie();
            }
            yield return new WaitForSeconds(1.6f);
            Application.LoadLevel(EncryptManager.getInstance().decode("GS4XJR0="));
        }
    }

    /// <summary>
    /// After 0.6 s, shows the big banner only when MainScene.Instance.numTime is 180 or less.
    /// </summary>
    private IEnumerator ShowBigBannerAdmod()
    {
        yield return new WaitForSeconds(0.6f);
        if (MainScene.Instance.numTime < 181)
        {
            ShowAdmob.Instance.ShowBigBanner();
        }
    }

    /// <summary>
    /// Locks input and shows the win effect at once, then after 1.6 s shows the win popup and hides
    /// the movement buttons.
    /// </summary>
    private IEnumerator PlayerWin()
    {
        MainScene.Instance.isStopClick = true;
        MainScene.Instance.effectWinObj.SetActive(true);
        yield return new WaitForSeconds(1.6f);
        MainScene.Instance.popupWin.SetActive(true);
        MainScene.Instance.moveButton_Parent.SetActive(false);
    }

    #region Mat cong
    /// <summary>
    /// Hands the body from the character controller to physics: collider off, controller destroyed,
    /// gravity on, and sorting order 0. isTriggerMatCong is set so that falling does not count as
    /// death, then two coroutines are started by decoded name.
    /// </summary>
    public void PlayerTrigger_CongNgang()
    {
        isTriggerMatCong = true;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<tk2dSprite>().SortingOrder = 0;
        Destroy(_controller);
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().gravityScale = 1.0f;
        StartCoroutine(EncryptManager.getInstance().decode("GycXOAEYFAYZNwEpJCURDwMLJSw="));
        StartCoroutine(EncryptManager.getInstance().decode("GycXOAEYHCIY"));
    }
    /// <summary>
    /// Slides right 0.022 per step until 1 unit past the start: 46 steps, each taking at least one
    /// frame, so about 0.77 s at 60 fps. The do-while always moves at least once.
    /// </summary>
    private IEnumerator Player_MoveCongNgang()
    {
        float _posAdd = 0.022f;
        float _posAddMax = transform.localPosition.x + 1f;
        do
        {
            yield return new WaitForSeconds(0.008f);
            transform.localPosition = new Vector3(transform.localPosition.x + _posAdd, transform.localPosition.y, 0);
        }
        while (transform.localPosition.x < _posAddMax);
    }
    /// <summary>
    /// Same handoff to physics as PlayerTrigger_CongNgang, followed by the downward slide
    /// coroutine.
    /// </summary>
    public void PlayerTrigger_CongDoc()
    {
        isTriggerMatCong = true;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<tk2dSprite>().SortingOrder = 0;
        Destroy(_controller);
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().gravityScale = 1.0f;
        StartCoroutine(EncryptManager.getInstance().decode("GycXOAEYFAYZNwEpJCURBQsJ"));
        StartCoroutine(EncryptManager.getInstance().decode("GycXOAEYHCIY"));
    }
    /// <summary>
    /// Sinks 0.022 per step until 1 unit below the start, the same 46 steps as the sideways
    /// version, while the Rigidbody2D gravity also pulls the body down.
    /// </summary>
    private IEnumerator Player_MoveCongDoc()
    {
        float _posAdd = 0.022f;
        float _posAddMax = transform.localPosition.y - 1f;
        do
        {
            yield return new WaitForSeconds(0.008f);
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - _posAdd, 0);
        }
        while (transform.localPosition.y > _posAddMax);
    }

    #endregion
}
