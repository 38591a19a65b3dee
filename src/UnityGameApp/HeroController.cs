/*
 * Drives the hero's rigidbody and animator. Each FixedUpdate sets the Run parameter and reports
 * the grounded state. Swipe and tap handlers push the body with impulses or direct velocity
 * changes. Collisions with PointItem or EnemyItem objects adjust score or lives through
 * GameManager and destroy the other object. The helpers for extra gravity, jumping, ground
 * raycasts and capsule shrinking share _isGrounded, _groundCheckDistance and the capsule sizes
 * recorded at Start.
 */
using Assets.Scripts;
using UnityEngine;

namespace UnityGameApp
{
    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(Rigidbody))]
    public class HeroController : MonoBehaviour
    {
        #region Constants

        private const float k_Half = 0.5f;
        private static class AnimatorParameters
        {
            public const string Speed = "Speed";
            public const string Idle = "Idle";
            public const string Walk = "Walk";
            public const string Run = "Run";
            public const string RunFast = "RunFast";
            public const string LeftStep = "LeftStep";
            public const string RightStep = "RightStep";
            /// <summary>
            /// LeftTurn and RightTurn resolve to the same animator parameter names as LeftStep and
            /// RightStep.
            /// </summary>
            public const string LeftTurn = "LeftStep";
            public const string RightTurn = "RightStep";
            public const string Jump = "Jump";
            public const string BigJump = "BigJump";
            public const string Slide = "Slide";
            public const string Dead = "Dead";
            public const string Win = "Win";
            public const string Dance = "Dance";
            public const string UpStairs = "UpStairs";
            public const string DownStairs = "DownStairs";
            public const string OnGround = "OnGround";
        }
        #endregion

        #region Fields

        private Animator _animator;
        private CharacterController _characterController;
        private Rigidbody _rigidbody;
        private float _capsuleHeight;
        private Vector3 _capsuleCenter;
        private bool _run;
        private bool _jump;
        private bool _slide;

        private bool _isGrounded = true;
        private float _gravityMultiplier = 2f;
        private float _groundCheckDistance = 0.1f;
        private float _jumpPower = 12f;
        private float _origGroundCheckDistance;
        private Vector3 _groundNormal;
        private CapsuleCollider _capsule;

        #endregion

        #region Events

        private void Start()
        {
            _animator = GetComponent<Animator>();
            _rigidbody = GetComponent<Rigidbody>();

            // FreezeRotation stops forces and collisions from rotating the body.
            _rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
            // Kept so HandleAirborneMovement can restore the normal check distance while falling.
            _origGroundCheckDistance = _groundCheckDistance;
            _capsule = GetComponent<CapsuleCollider>();
            // Standing capsule size, which ScaleCapsuleForCrouching restores once there is
            // headroom.
            _capsuleHeight = _capsule.height;
            _capsuleCenter = _capsule.center;
        }

        private void Update()
        {
        }

        private void Move(Vector3 direction)
        {
        }

        private void FixedUpdate()
        {
            UpdateAnimator();
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// Run is set true on every physics step, whatever the input.
        /// </summary>
        private void UpdateAnimator()
        {
            _animator.SetBool(AnimatorParameters.Run,true );
            _animator.SetBool(AnimatorParameters.OnGround, _isGrounded);
        }


        /// <summary>
        /// Adds gravity times (multiplier - 1), so a multiplier of 2 means falling under twice
        /// normal gravity. While rising, the ground check shrinks to 0.01 so the take-off doesn't
        /// count as landing. Once falling, it returns to the original 0.1.
        /// </summary>
        private void HandleAirborneMovement()
        {
            // apply extra gravity from multiplier:
            Vector3 extraGravityForce = (Physics.gravity * _gravityMultiplier) - Physics.gravity;
            _rigidbody.AddForce(extraGravityForce);

            _groundCheckDistance = _rigidbody.velocity.y < 0 ? _origGroundCheckDistance : 0.01f;
        }

        private void HandleGroundedMovement(bool slide, bool jump)
        {
            // Jumps only when not sliding and only while layer 0 is in the Run state. Y velocity
            // becomes 12 and X and Z are kept. Root motion is turned off so physics alone carries
            // the jump.
            if (jump && !slide)
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
                {
                    // jump!
                    _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, _jumpPower, _rigidbody.velocity.z);
                    _isGrounded = false;
                    _animator.applyRootMotion = false;
                    _groundCheckDistance = 0.1f;
                }
            }
        }

        /// <summary>
        /// The ray starts 0.1 above the pivot. With the default length of 0.1 it reaches exactly
        /// down to the pivot, so only ground within that band counts. When airborne, the normal
        /// falls back to straight up.
        /// </summary>
        private void CheckGroundStatus()
        {
            RaycastHit hitInfo;
            // 0.1f is a small offset to start the ray from inside the character
            if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, _groundCheckDistance))
            {
                _groundNormal = hitInfo.normal;
                _isGrounded = true;
            }
            else
            {
                _isGrounded = false;
                _groundNormal = Vector3.up;
            }
        }

        /// <summary>
        /// Halves height and center once per slide, with _slide guarding against repeated halving.
        /// For example, height 2 and center (0,1,0) become 1 and (0,0.5,0). On leaving the slide, a
        /// sphere cast up from the feet checks for a ceiling within standing height; if it hits,
        /// the method returns and the capsule stays small.
        /// </summary>
        private void ScaleCapsuleForCrouching(bool slide)
        {
            if (_isGrounded && slide)
            {
                if (_slide)
                {
                    return;
                }
                _capsule.height = _capsule.height / 2f;
                _capsule.center = _capsule.center / 2f;
                _slide = true;
            }
            else
            {
                Ray crouchRay = new Ray(_rigidbody.position + Vector3.up * _capsule.radius * k_Half, Vector3.up);
                float crouchRayLength = _capsuleHeight - _capsule.radius * k_Half;
                if (Physics.SphereCast(crouchRay, _capsule.radius * k_Half, crouchRayLength))
                {
                    slide = true;
                    return;
                }
                _capsule.height = _capsuleHeight;
                _capsule.center = _capsuleCenter;
                _slide = false;
            }
        }

        /// <summary>
        /// The side swipes are impulses of 0.5 in X, so their effect shrinks as mass grows. The up
        /// and down swipes use VelocityChange, adding 6 or -10 to Y regardless of mass.
        /// </summary>
        private void OnSwipeRight()
        {
            _rigidbody.AddForce(new Vector3(0.5f, 0, 0), ForceMode.Impulse);
        }

        private void OnSwipeLeft()
        {
            _rigidbody.AddForce(new Vector3(-0.5f, 0, 0), ForceMode.Impulse);
        }

        private void OnSwipeUp()
        {
            _rigidbody.AddForce(new Vector3(0, 6f, 0), ForceMode.VelocityChange);
        }

        private void OnSwipeDown()
        {
            _rigidbody.AddForce(new Vector3(0, -10f, 0), ForceMode.VelocityChange);
        }

        /// <summary>
        /// Toggles forward motion. If the body is moving forward in Z it stops dead; otherwise
        /// velocity becomes 4 forward. Either way any X and Y velocity is discarded.
        /// </summary>
        private void OnTap()
        {
            if (_rigidbody.velocity.z > 0)
            {
                _rigidbody.velocity = Vector3.zero;
                return;
            }
            _rigidbody.velocity = Vector3.forward * 4f;
        }

        #endregion

        /// <summary>
        /// A GameObject has a single tag, so at most one of these branches applies per collision.
        /// </summary>
        void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.tag == "PointItem")
            {
                GameManager.instance.Score.IncreasePoints();
                Destroy(collision.gameObject);
            }
            if (collision.gameObject.tag == "EnemyItem")
            {
                GameManager.instance.Score.DecreaseLive();
                Destroy(collision.gameObject);
            }
        }
    }
}
