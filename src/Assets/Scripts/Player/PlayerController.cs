/*
 * Drives a three-lane runner built on a CharacterController. The input methods (Right, Left, Jump,
 * Slide and Tap) only change the velocity in moveDirection, the capsule shape and state flags;
 * Update then applies them each frame by finishing lane changes, adding gravity and calling Move.
 * Collisions decide death, shielded hits and the level finish, and trigger zones mark where a left
 * or right input turns the runner instead of changing lane. Each capsule reshape is undone from
 * the height and center cached in Start, so Start must run before any of them. A death stores a
 * respawn point that Tap later uses to revive the runner, re-aim it and the camera, and give it a
 * short shield.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;
using Assets.Scripts.UI;
using Assets.Scripts.World;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Player
{
	[RequireComponent(typeof (Animator))]
	[RequireComponent(typeof (Transform))]
	[RequireComponent (typeof(CharacterController))]
	public class PlayerController : MonoBehaviour
	{
		private const float stepLimit = 0.4f;
		private const float jumpLimit = 1.3f;

		/// <summary>
		/// Downward acceleration applied only while airborne.
		/// </summary>
		private float gravity = 14;
		/// <summary>
		/// Distance along world x or z that ends a slide.
		/// </summary>
		private float slideLimit = 2;
		/// <summary>
		/// Forward run speed; Start replaces this default according to difficulty.
		/// </summary>
		private float horizontalSpeed = 10;
		private float slideSpeed = 3;
		/// <summary>
		/// Upward speed given at the start of a jump.
		/// </summary>
		private float verticalSpeed = 5;
		/// <summary>
		/// Sideways speed added during a lane change.
		/// </summary>
		private float speedLeftRight = 5;

		private Animator _animator;
		private CharacterController _characterController;

		public GameObject FinishEffect;
		public GameObject FailEffect;
		public GameObject CoverEffect;

	    private Transform _transform;

		private GameGUIController _gameGuiController;
		private SmoothFollowScript _cameraController;

		private GameObject _currentGround;

		public PlayerLine _currentLine;
		public PlayerLine _rotateLine;

		public GameObject _line;

		public List<GameObject> HitEffects;

		#region property
		private static class AnimatorParameters
		{
			public const string Speed = "Speed";
			public const string Idle = "Idle";
			public const string Walk = "Walk";
			public const string Run = "Run";
			public const string RunFast = "RunFast";
			public const string LeftStep = "LeftStep";
			public const string RightStep = "RightStep";
			public const string LeftTurn = "LeftStep";
			public const string RightTurn = "RightStep";
			public const string Jump = "Jump";
			public const string BigJump = "BigJump";
			public const string Slide = "Slide";
			public const string Roll = "Roll";
			public const string Fall = "Fall";
			public const string Win = "Win";
			public const string Dance = "Dance";
			public const string UpStairs = "UpStairs";
			public const string DownStairs = "DownStairs";
			public const string OnGround = "OnGround";
			public const string DanceType = "DanceType";
		}
		#endregion

		#region animation

		private bool _run = false;
		private float _turn = 0;
		private bool _jump = false;	
		private bool _slide = false;
		private float posX;
		private float posY;
		/// <summary>
		/// posX and posZ hold the x and z where the current slide began.
		/// </summary>
		private float posZ;
		#endregion

		/// <summary>
		/// Seconds spent dead; Tap needs more than 1 before it will respawn.
		/// </summary>
		private float _deadTime;

		/// <summary>
		/// Capsule height and center cached in Start; every reshape is undone from these, not from
		/// the current values.
		/// </summary>
		private float height;

		private Vector3 center;

		public Vector3 moveDirection = Vector3.zero;

		public bool moveLeftRight;

		/// <summary>
		/// Set to Forward in Start; no code here reads it later.
		/// </summary>
		private Direction _direction;

		/// <summary>
		/// Never assigned or read here.
		/// </summary>
		private Vector3 targetPosition;

		private bool _dead = false;
		private bool _cover = false;
		private bool _viewCover = false;
		/// <summary>
		/// Counts shields started; a CoverFunc run compares against it to see whether a newer
		/// shield began while it waited.
		/// </summary>
		private int _coverCount;

		/// <summary>
		/// Position where the current lane change began; it bounds changes along z to 2 units.
		/// </summary>
		private Vector3 startPoint;

		/// <summary>
		/// Point 2 units sideways from where the lane change began; passing it ends the change.
		/// </summary>
		private Vector3 leftRightToPoint = new Vector3();

		/// <summary>
		/// Sideways unit direction of the current lane change; its dominant world axis decides
		/// which check in Update ends it.
		/// </summary>
		private Vector3 leftRightVector = Vector3.zero;
		/// <summary>
		/// Respawn point of the block where the last death happened; set in OnControllerColliderHit
		/// and used by ScaleCapsuleForAlive.
		/// </summary>
		private GameObject _livePoint;
		/// <summary>
		/// While true, Update skips Move and MoveLeft/MoveRight refuse to start.
		/// </summary>
		private bool _rotation;

		// Use this for initialization
		private void Start ()
		{
			this._animator = GetComponent<Animator>();
			this._characterController = GetComponent<CharacterController>();
            this._transform = GetComponent<Transform>();
            moveDirection = Vector3.zero;

			posX = _transform.position.x;
			posY = _transform.position.y;

			center = _characterController.center;
			height = _characterController.height;

			_gameGuiController = GameObject.FindGameObjectsWithTag(ItemTags.GUI).FirstOrDefault().GetComponent<GameGUIController>();
			_cameraController = GameObject.FindGameObjectsWithTag(ItemTags.MainCamera).FirstOrDefault().GetComponent<SmoothFollowScript>();
			_currentLine = PlayerLine.Middle;
			_direction = Direction.Forward;

			// If the game manager or its settings are missing, or the difficulty is unknown, the
			// exception is swallowed and horizontalSpeed keeps its default of 10.
			try
			{
				switch (GameManager.instance.Settings.Difficulty)
				{
					case Difficulties.Easy:
						horizontalSpeed = 12f;
						break;
					case Difficulties.Hard:
						horizontalSpeed = 17f;
						break;
					case Difficulties.Normal:
						horizontalSpeed = 15f;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
			catch (Exception)
			{
			}

			
		}
		
		// Update is called once per frame
		private void Update ()
		{

			// Set by StartMove and ScaleCapsuleForAlive; the shield coroutine starts here on the
			// next frame.
			if (_viewCover)
			{
				_viewCover = false;
				StartCoroutine(CoverFunc());
			}
			if (_dead)
			{
				_deadTime += Time.deltaTime;
			}

			// A slide ends once the runner has moved slideLimit along world x or z.
			if (_slide && !_dead)
			{
				if (Mathf.Abs(_transform.position.z - posZ) > slideLimit || Mathf.Abs(_transform.position.x - posX) > slideLimit)
				{
					ScaleCapsuleForSlide(false);
				}
			}

			UpdateAnimator();

			if (moveLeftRight)
			{
				// Lane change along x: it stops once x passes the target point, after which the
				// runner faces straight along its remaining z velocity.
				if (Math.Abs(leftRightVector.x) >= 1)
				{
					// Example: running +z at 15 and moving right, moveDirection becomes (5, y,
					// 15); after about 0.4 s x has moved 2 and the change ends.
					if ((moveDirection.x > 0 && _transform.position.x >= leftRightToPoint.x) ||
						(moveDirection.x < 0 && _transform.position.x <= leftRightToPoint.x))
					{
						moveLeftRight = false;
						moveDirection.x = 0;
						var targetPos = new Vector3(_transform.position.x, _transform.position.y, _transform.position.z + moveDirection.z);
						_transform.LookAt(targetPos);
					}
				}
				if (Math.Abs(leftRightVector.z) >= 1)
				{
					// Along z, the change also ends once the runner is more than 2 units from
					// startPoint, even if the target point has not been reached.
					if ((moveDirection.z > 0 && (_transform.position.z >= leftRightToPoint.z || _transform.position.z - startPoint.z > 2)) ||
						(moveDirection.z < 0 && (_transform.position.z <= leftRightToPoint.z || startPoint.z - _transform.position.z > 2)))
					{
						moveLeftRight = false;
						moveDirection.z = 0;
						var targetPos = new Vector3(_transform.position.x + moveDirection.x, _transform.position.y, _transform.position.z);
						_transform.LookAt(targetPos);
					}
				}
			}

			
			// Vertical speed stops dropping once it is at -10 or below, so a fall never gets much
			// faster than that.
			if (!_characterController.isGrounded && moveDirection.y > -10)
			{
				moveDirection.y -= gravity*Time.deltaTime;
			}

			if (!_rotation)
			{
				this._characterController.Move(moveDirection*Time.deltaTime);
			}

			if (!_dead)
			{
				if (_jump)
				{
					// A jump is treated as landed once the runner is falling and below y 0; only
					// then is the full capsule restored.
					if (_transform.position.y < 0)
					{
						if (moveDirection.y < 0)
						{
							ScaleCapsuleForJump(false);
						}
					}
				}
			}
		}

		private void ScaleCapsuleForSlide(bool slide)
		{
			if (slide)
			{
				if (_slide)
				{
					return;
				}
				SoundManagerController.instance.PlaySound(Sounds.Slide);
				// The height and center are both divided by 3 so the capsule shrinks toward the
				// ground; for example, height 2 and center y 1 become about 0.67 and 0.33.
				_characterController.height = _characterController.height/3f;
				_characterController.center = _characterController.center/3f;
				// Stores the slide start point that Update measures slideLimit against.
				posX = transform.position.x;
				posZ = transform.position.z;

				_slide = true;
				// UpdateAnimator resets the animator speed to 1 whenever the runner is airborne.
				_animator.speed = 1.5f;
			}
			else
			{
				_characterController.height = height;
				_characterController.center = center;
				
				_animator.speed = 1;
				_slide = false;
			}
		}

		private void ScaleCapsuleForJump(bool jump)
		{
			if (jump)
			{
				// A jump can start only once per airborne phase, and never while dead or off the
				// ground.
				if (_jump || !_characterController.isGrounded || _dead)
				{
					return;
				}
				_jump = true;

				// The y velocity is cleared so the jump impulse is not reduced by leftover falling
				// speed.
				moveDirection.y = 0;
				moveDirection = moveDirection + (_transform.up * verticalSpeed);

				// The height is halved and the center raised by half the new height, which lifts
				// the bottom of the capsule; for example, height 2 and center y 1 become height 1
				// and center y 1.5, spanning y 1 to 2.
				_characterController.height = _characterController.height/2f;
				_characterController.center = new Vector3(_characterController.center.x, (_characterController.center.y + (_characterController.height/2)), _characterController.center.z);
			}
			else
			{
				if (_jump && !_dead)
				{
					moveDirection.y = 0;
					_jump = false;
					_characterController.height = height;
					_characterController.center = center;
				}
			}
		}

		private void ScaleCapsuleForDead()
		{
			if (!_dead)
			{
				// _jump is cleared so the jump-end path cannot restore the full capsule while the
				// runner is dead.
				_jump = false;
				_dead = true;
				_characterController.height = height / 2.1f;
				_characterController.center = new Vector3(center.x, 1.2f, center.z);

				// The runner is pushed down hard, and its horizontal and sideways motion is
				// stopped, so it drops where it hit.
				moveDirection += -15 * _transform.up;
				_animator.SetBool(AnimatorParameters.Fall, true);

				moveDirection.z = 0;
				moveDirection.x = 0;
				moveLeftRight = false;
			}
		}

		/// <summary>
		/// While _cover is set, enemy items are destroyed without costing a life; ground hits still
		/// kill. A shield started while another is on runs its own full 4 seconds.
		/// </summary>
		IEnumerator CoverFunc()
		{
			// Each call takes a new ticket; after 4 seconds only the run holding the latest ticket
			// turns the shield off.
			var cover = ++_coverCount;
			_cover = true;
			CoverEffect.SetActive(true);
			yield return new WaitForSeconds(4.0f);
			if (cover == _coverCount)
			{
				CoverEffect.SetActive(false);
				_cover = false;
			}
		}

		private void ScaleCapsuleForAlive()
		{
			if (_dead)
			{
				// Requests a shield on the next Update so the revived runner cannot die at once.
				_viewCover = true;
				_characterController.height = height;
				_characterController.center = center;
				moveDirection.y = 0;
				_dead = false;
				_deadTime = 0;

				_animator.SetBool(AnimatorParameters.Fall, false);

				// Teleports to the stored respawn point just below y 0; _livePoint must have been
				// set by a fatal collision first.
				_transform.position = new Vector3(_livePoint.transform.position.x, -0.1f, _livePoint.transform.position.z);
				SetDirection();
			}
		}

		private void SetDirection()
		{
			// A respawn always resumes in the middle lane.
			_currentLine = PlayerLine.Middle;
			// The respawn point's parent block gives the run direction; the runner looks at a
			// point 10 units ahead on that axis, and unlisted directions look at the world origin.
			Direction direction = _livePoint.transform.parent.gameObject.GetComponent<BlockController>().Direction;
			Vector3 nextPosition;

			switch (direction)
			{
				case Direction.Forward:
				case Direction.ForwardToLeft:
				case Direction.ForwardToRight:
				case Direction.Finish:
					nextPosition = new Vector3(_livePoint.transform.position.x, 0, _livePoint.transform.position.z + 10);
					break;
				case Direction.LeftToForward:
				case Direction.LeftHorizontal:
					nextPosition = new Vector3(_livePoint.transform.position.x - 10, 0, _livePoint.transform.position.z);
					break;
				case Direction.RightToForward:
				case Direction.RightHorizontal:
					nextPosition = new Vector3(_livePoint.transform.position.x + 10, 0, _livePoint.transform.position.z);
					break;
				default:
					nextPosition = new Vector3();
					break;
			}
			_transform.LookAt(nextPosition);
			// The camera's next Update calls ChangeRotationDamping, which sets 3 at once and 0.8
			// after a second, so this value of 8 lasts at most until then.
			_cameraController.rotationDamping = 8f;
			_cameraController.SetRotation();
		}

		private void UpdateAnimator()
		{
			float speed = 0;

			// Forward is 1 only when the velocity runs along the world axis the runner faces; when
			// facing along x, z velocity is ignored.
			if (Math.Abs(_transform.forward.x) > 0)
			{
				if (Math.Abs(moveDirection.x) > 0)
				{
					speed = 1;
				}
			}
			else if (Math.Abs(_transform.forward.z) > 0 && Math.Abs(moveDirection.z) > 0)
			{
				speed = 1;
			}
			this._animator.SetFloat("Forward", speed, 0.1f, Time.deltaTime);
			this._animator.SetFloat("Turn", _turn, 0.1f, Time.deltaTime);
			this._animator.SetBool("Crouch", false);
			this._animator.SetBool(AnimatorParameters.Slide, _slide);
			this._animator.SetBool(AnimatorParameters.OnGround, _characterController.isGrounded);

			// The airborne jump pose is used only when not on the ground, not sliding and not
			// exactly at y 0, and its value is nonzero only while the vertical velocity is
			// nonzero.
			if (!_characterController.isGrounded && transform.position.y != 0 && !_slide)
			{
				var jump = 0f;
				if (_characterController.velocity.y != 0)
				{
					jump = 0.05f;
				}
				this._animator.SetFloat(AnimatorParameters.Jump, jump);
				this._animator.SetFloat("JumpLeg", 0.12f);
			}
			else
			{
				this._animator.SetFloat(AnimatorParameters.Jump, 0);
			}

			if (!_characterController.isGrounded)
			{
				this._animator.speed = 1;
			}
		}

		private void FixedUpdate ()
		{
		}

		#region Manage

	    public void Right()
	    {
			// _line is set only while inside a turn trigger, so the same input turns there and
			// changes lane everywhere else.
			if (_line == null)
			{
				MoveRight();
			}
			else
			{
				TurnRight();
			}
		}

        public void Left()
        {
			if (_line == null)
			{
				MoveLeft();
			}
			else
			{
				TurnLeft();
			}
		}

		public void TurnRight()
		{
			if (GameManager.instance.State != GameState.Running || _dead || moveLeftRight)
			{
				return;
			}

			if (_line == null)
			{
				return;
			}

			// Horizontal velocity is cleared before the turn so that only the new forward
			// direction carries speed.
			_rotation = true;

			moveDirection.z = 0;
			moveDirection.x = 0;

			// Rotates the runner 90 degrees to face its current right.
			this._transform.rotation = Quaternion.LookRotation(_transform.right);

			// The line trigger's grandparent holds the block controller that describes the turn.
			var blockController = _line.transform.parent.parent.GetComponent<BlockController>();

			// The runner snaps onto the line's z or x, depending on the block's turn type, so the
			// new run path lines up with the lane the trigger stands for.
			if (blockController.Direction == Direction.ForwardToLeft || blockController.Direction == Direction.ForwardToRight)
			{
				_transform.position = new Vector3(_transform.position.x, _transform.position.y, _line.transform.position.z);
			}

			if (blockController.Direction == Direction.LeftToForward || blockController.Direction == Direction.RightToForward)
			{
				_transform.position = new Vector3(_line.transform.position.x, _transform.position.y, _transform.position.z);
			}

			moveDirection = moveDirection + (_transform.forward*horizontalSpeed);

			// The lane after the turn is the one recorded by OnTriggerEnter; clearing _line allows
			// only one turn per trigger.
			_currentLine = _rotateLine;

			_line = null;
			_rotation = false;

			_cameraController.SetRotation();
		}

		public void TurnLeft()
		{
			if (GameManager.instance.State != GameState.Running || _dead || moveLeftRight)
			{
				return;
			}

			if (_line == null)
			{
				return;
			}

			_rotation = true;


			moveDirection.z = 0;
			moveDirection.x = 0;

			// Mirrors TurnRight, facing the runner's current left instead.
			this._transform.rotation = Quaternion.LookRotation(_transform.right*-1);

			var blockController = _line.transform.parent.parent.GetComponent<BlockController>();

			if (blockController.Direction == Direction.ForwardToLeft || blockController.Direction == Direction.ForwardToRight)
			{
				_transform.position = new Vector3(_transform.position.x, _transform.position.y, _line.transform.position.z);
			}

			if (blockController.Direction == Direction.LeftToForward || blockController.Direction == Direction.RightToForward)
			{
				_transform.position = new Vector3(_line.transform.position.x, _transform.position.y, _transform.position.z);
			}

			moveDirection = moveDirection + (_transform.forward*horizontalSpeed);

			_currentLine = _rotateLine;

			_line = null;
			_rotation = false;

			_cameraController.SetRotation();
		}

		public void MoveRight()
		{
			if (GameManager.instance.State != GameState.Running || _dead || moveLeftRight || _rotation)
			{
				return;
			}

			// The sound plays before the lane check, so it also plays when already in the right
			// lane and nothing moves.
			SoundManagerController.instance.PlaySound(Sounds.LeftRight);
			

			switch (_currentLine)
			{
				case PlayerLine.Left:
					_currentLine = PlayerLine.Middle;
					break;
				case PlayerLine.Middle:
					_currentLine = PlayerLine.Right;
					
					break;
				case PlayerLine.Right:
					return;
			}

			moveLeftRight = true;
			leftRightVector = _transform.right;
			// The target is 2 units to the right; Update ends the change when it is passed.
			leftRightToPoint = _transform.position + (_transform.right*2);

		    // Sideways speed is added on top of the forward velocity, so the runner moves
		    // diagonally and faces that diagonal until Update straightens it.
		    moveDirection = moveDirection + _transform.right * speedLeftRight;

		    var direct = new Vector3(moveDirection.x, 0, moveDirection.z);

            var targetPos = _transform.position + leftRightVector * speedLeftRight + direct;

            startPoint = _transform.position;

            this._transform.LookAt(targetPos);
		}

		public void MoveLeft()
		{
			if (GameManager.instance.State != GameState.Running || _dead || moveLeftRight || _rotation)
			{
				return;
			}

			SoundManagerController.instance.PlaySound(Sounds.LeftRight);
			
			// Mirror of MoveRight: Right goes to Middle, Middle goes to Left, and Left does not
			// move.
			switch (_currentLine)
			{
				case PlayerLine.Right:
					_currentLine = PlayerLine.Middle;
					break;
				case PlayerLine.Middle:
					_currentLine = PlayerLine.Left;
					
					break;
				case PlayerLine.Left:
					return;
			}
			moveLeftRight = true;
			leftRightVector = _transform.right*-1;
			leftRightToPoint = _transform.position - (_transform.right*2);

            moveDirection = moveDirection + _transform.right * -speedLeftRight;
            var direct = new Vector3(moveDirection.x, 0, moveDirection.z);

			var targetPos = _transform.position + leftRightVector*speedLeftRight + direct;
			startPoint = _transform.position;
			_transform.LookAt(targetPos);
		}

		public void Jump()
		{
			if (GameManager.instance.State != GameState.Running || _dead)
			{
				return;
			}
			// The sound plays even when ScaleCapsuleForJump rejects the jump, for example while
			// airborne.
			posY = _transform.position.y;
			ScaleCapsuleForJump(true);
			SoundManagerController.instance.PlaySound(Sounds.Jump);
		}

		public void Slide()
		{
			if (GameManager.instance.State != GameState.Running || _slide || _dead)
			{
				return;
			}

			ScaleCapsuleForSlide(true);
		}

		public void StartMove()
		{
			// Every start or restart begins with a 4-second shield.
			_viewCover = true;
			// Only z is cleared before forward speed is added, so any x velocity already present
			// is kept.
			moveDirection.z = 0;
			moveDirection = moveDirection + (_transform.forward*horizontalSpeed);
		}

		private void StopAndDance(Vector3 position)
		{
			// Transforming a zero vector gives zero, so this stops all motion, including vertical
			// motion.
			moveDirection = _transform.TransformDirection(Vector3.zero);
			//Rotate
			_transform.Rotate(_transform.up, 180);
			//Dance	
			GameManager.instance.State = GameState.EndLevel;

			_animator.SetBool(AnimatorParameters.Dance, true);

			// The dance variant comes from the last digit of the level; for example, level 23
			// gives 3.
			_animator.SetFloat(AnimatorParameters.DanceType, GameManager.instance.Score.Level%10);

			_gameGuiController.ShowSkipButton();
		}

		/// <summary>
		/// Starts the run when help is off and the level has not started; after a crash, respawns
		/// only after more than a second.
		/// </summary>
		public void Tap()
		{
			// Starting needs help turned off, a level that has not started and a living runner;
			// respawning needs more than one second of being dead.
			if (!GameManager.instance.Settings.ShowHelp && GameManager.instance.State == GameState.NotStart && !_dead)
			{
				GameManager.instance.State = GameState.Running;
				StartMove();
			}
			else if (_dead && _deadTime > 1)
			{
				
				_gameGuiController.HideDeadText();
				ScaleCapsuleForAlive();
				StartMove();
			}
		}
		#endregion
		
		private void OnControllerColliderHit(ControllerColliderHit hit)
		{
			// Ground always kills; an enemy item kills only when there is no shield, but it is
			// destroyed on contact in both cases while the runner is alive.
			if (hit.gameObject.tag == ItemTags.Ground || hit.gameObject.tag == ItemTags.EnemytItem)
			{
				if (!_dead)
				{
					if (!_cover || hit.gameObject.tag == ItemTags.Ground)
					{
						SoundManagerController.instance.PlaySound(Sounds.Dead);
						GameManager.instance.Score.DecreaseLive();

						// The fail effect appears at the enemy's position, or at the runner's own
						// position after hitting ground.
						ShowFailEffect(hit.gameObject.tag == ItemTags.EnemytItem ? hit.gameObject.transform.position : _transform.position);

						ScaleCapsuleForDead();
						_gameGuiController.ShowDeadText();
						// The respawn point comes from the block that owns the hit object.
						_livePoint = hit.gameObject.transform.parent.GetComponent<BlockController>().LivePoint;
					}

					if (hit.gameObject.tag == ItemTags.EnemytItem)
					{
						Destroy(hit.gameObject);
					}
				}
			} else if (hit.gameObject.tag == ItemTags.FinishItem)
			{
				var position = hit.gameObject.transform.parent.position;
				SoundManagerController.instance.PlaySound(Sounds.Finish);
				Destroy(hit.gameObject);
				StopAndDance(position);
			}
			
			
		}

		private int GetRandom(int mod)
		{
			// Gives 0 to mod-1; for mod 6, values 0 to 3 come up slightly more often, since 100 is
			// not a multiple of 6.
			var a = Random.Range(0, 100);
			return a%mod;
		}

		private void ShowHitEffect(Vector3 position)
		{
			try
			{
				// Any exception, such as the list having fewer than six entries, is caught and no
				// effect is shown.
				var number = GetRandom(6);

				var prefab = HitEffects[number];

				if (prefab != null)
				{
					var clone = Instantiate(prefab, position, Quaternion.identity);
					clone.transform.rotation = new Quaternion(90,0,0,0);
					clone.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				}
			}
			catch
			{
			}
		}

		private void ShowFailEffect(Vector3 position)
		{
			try
			{
				if (FailEffect != null)
				{
					var clone = Instantiate(FailEffect, position, Quaternion.identity);
					// The effect is turned 90 degrees about x and scaled to a tenth of its size.
					clone.transform.rotation = Quaternion.Euler(90, 0, 0);
					clone.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				}
			}
			catch
			{
			}
		}

		private void OnTriggerEnter(Collider other)
	    {
	        // Entering a lane trigger inside a turn block records it and the lane the turn will
	        // end in.
	        if (other.gameObject.tag == ItemTags.LineLeft)
	        {
				_line = other.gameObject;
				_rotateLine = PlayerLine.Left;
	        } else if (other.gameObject.tag == ItemTags.LineMiddle)
			{
				_line = other.gameObject;
				_rotateLine = PlayerLine.Middle;
			}
	        else if (other.gameObject.tag == ItemTags.LineRight)
	        {
				_line = other.gameObject;
				_rotateLine = PlayerLine.Right;
	        }
		}

		private void OnTriggerExit(Collider other)
		{
			
			// Leaving the turn block clears the pending turn, so Left and Right go back to
			// changing lanes.
			if (other.gameObject.tag == ItemTags.RotateBlock)
			{
			    _line = null;
			}
		}

	    public bool IsMoved
	    {
	        get
	        {
	            // Counts as moving only when alive and going toward +z or sideways along x;
	            // velocity toward -z alone does not count.
	            return !_dead && (moveDirection.z > 0 || Math.Abs(moveDirection.x) > 0);
	        }
	    }
	}
}
