/*
 * Drives a rigidbody player from keyboard input. Each Update first derives forward and ground
 * angle from the previous frame's ground raycast, then casts the ray again and may reset the jump
 * count. It then turns held keys into MovementDirection flags, which Move applies by setting the
 * velocity directly: clamped horizontal speed, jumps limited by JumpModifier, optional descent,
 * and deceleration when no key is held.
 */
using System;
using UnityEngine;

public class PlayerControls : MonoBehaviour  {
    [Range(0, 100)]
    public float MovementAcceleration = 25;
    [Range(0, 100)]
    public float MovementDecceleration = 40;
    [Range(0, 20)]
    public float MovementSpeed = 5;
    [Range(0, 16)]
    public float JumpHeight = 8;
    [Range(0, 3)]
    public int JumpModifier = 0; // Double = 1, Triple = 2, Quadruple = 3
    [Range(0, 180)]
    public int MaxGroundAngle = 120; // Default 120
    public LayerMask ground;
    public float Height = 1.2f;
    public float HeightPadding = 0.1f;
    public bool CanDescend = false;
    private PhysicMaterial _physicMaterial;
    private Rigidbody _rigidbody;
    private Collider _collider;

    private Vector3 _previousVelocity;
    private Vector3 _decceleration;
    private Vector3 _acceleration;
    private Vector3 _forward;
    private RaycastHit _hitInfo;
    private float _distanceToGround;
    private float _groundAngle;
    private int _jumpsSinceLastGrounded;
    private bool _grounded;
    // Use this for initialization
    void Start()
    {
        _physicMaterial = Resources.Load("NonFrictionMaterial") as PhysicMaterial;
        _rigidbody = gameObject.GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
        _collider.material = _physicMaterial;
        _distanceToGround = _collider.bounds.extents.y;
        _previousVelocity = _rigidbody.velocity;
        // Acceleration values are copied here only once, so changing them in the inspector during
        // play has no effect.
        _acceleration = new Vector3(MovementAcceleration, 0, 0);
        _decceleration = new Vector3(MovementDecceleration, 0, 0);
        _jumpsSinceLastGrounded = 0;
    }

    // Update is called once per frame
    void Update()
    {
        CalculateForward();
        CalculateGroundAngle();
        CheckIfGrounded();

        // The jump count resets on frames the ground ray hits while not rising, so the first
        // frames of a jump, while the ray still reaches the floor, keep their count.
        if (_grounded && _rigidbody.velocity.y <= 0) {
            _jumpsSinceLastGrounded = 0;
        }
        Move(GetRequestedMovingDirection());
        _previousVelocity = _rigidbody.velocity;
    }

    private void Move(MovementDirection direction) {
        // Ground that is too steep blocks all input for that frame, jumps included; frames in the
        // air use an angle of 90, which passes the default limit of 120.
        if(_groundAngle >= MaxGroundAngle) return;
        // Example: acceleration 25 at deltaTime 0.02 gives 0.5, so a speed of 4.8 becomes 5.3 and
        // is then clamped to 5.
        float vAd = _acceleration.x * Time.deltaTime;
        float vDd = _decceleration.x * Time.deltaTime;

        float vX = Math.Abs(_rigidbody.velocity.x) + vAd;
        if(vX > MovementSpeed) vX = MovementSpeed;
        float vY = Math.Abs(_rigidbody.velocity.y) + vAd;
        float vZ = Math.Abs(_rigidbody.velocity.z) + vAd;
        if(vZ > MovementSpeed) vZ = MovementSpeed;

        Vector3 v = new Vector3(vX, vY, vZ);

        // Right and left never both appear in a request, so at most one branch sets the x
        // velocity, and each keeps y and z.
        if(Convert.ToBoolean(direction & MovementDirection.LEFT))
            _rigidbody.velocity = new Vector3(-v.x, _rigidbody.velocity.y, _rigidbody.velocity.z);
        else if(Convert.ToBoolean(direction & MovementDirection.RIGHT))
            _rigidbody.velocity = new Vector3(v.x, _rigidbody.velocity.y, _rigidbody.velocity.z);

        // A jump sets the vertical speed to JumpHeight instead of adding to it; with JumpModifier
        // 1 the player gets two jumps before the count resets.
        if(Convert.ToBoolean(direction & MovementDirection.UP) && CanJump()) {
            _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, JumpHeight, _rigidbody.velocity.z);
            _jumpsSinceLastGrounded++;
        } else if(Convert.ToBoolean(direction & MovementDirection.DOWN) && CanDescend)
            _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, -v.y, _rigidbody.velocity.z);

        // NONE is its own bit (0x1), so equality is the test for no keys held; deceleration steps
        // the current speed toward zero by vDd per frame and stops at zero.
        if(direction.Equals(MovementDirection.NONE) && !v.x.Equals(0)) {
            float x = 0;
            MovementDirection dir = GetCurrentMovingDirection();
            // Example: deceleration 40 at deltaTime 0.02 gives 0.8, so moving right at 3 slows to
            // 2.2; at zero velocity neither bit is set and x stays 0.
            if(Convert.ToBoolean(dir & MovementDirection.RIGHT)) x = Math.Max(Math.Abs(_rigidbody.velocity.x) - vDd, 0);
            if(Convert.ToBoolean(dir & MovementDirection.LEFT)) x = Math.Min(-Math.Abs(_rigidbody.velocity.x) + vDd, 0);
            _rigidbody.velocity = new Vector3(x, _rigidbody.velocity.y, _rigidbody.velocity.z);
        }

    }

    private Vector3 AbsoluteValue(Vector3 vector) {
        return new Vector3(Math.Abs(vector.x), Math.Abs(vector.y), Math.Abs(vector.z));
    }

    private void CalculateForward() {
        // Runs before CheckIfGrounded, so it uses the previous frame's ground flag and hit.
        if(!_grounded) {
            // Used if player is in the air
            _forward = transform.forward;
            return;
        }
        // On flat ground the normal is up, and up crossed with left equals transform.forward; on a
        // slope the result tilts along the surface.
        _forward = Vector3.Cross(_hitInfo.normal, -transform.right);
    }

    private void CalculateGroundAngle() {
        if(!_grounded) {
            _groundAngle = 90;
            return;
        }
        // The angle between the ground normal and forward is 90 on flat ground, and MaxGroundAngle
        // is compared against this angle, not against the slope itself.
        _groundAngle = Vector3.Angle(_hitInfo.normal, transform.forward);
    }

    private void CheckIfGrounded() {
        // The ray points straight down from the pivot, reaches Height plus HeightPadding, and hits
        // only the ground layers.
        if(Physics.Raycast(transform.position, -Vector3.up, out _hitInfo, Height + HeightPadding, ground))
        {
            _grounded = true;
        } else
        {
            _grounded = false;
        }
    }

    private MovementDirection GetCurrentMovingDirection() {
        // Reads the actual velocity, so an axis at zero sets neither of its bits; if no bit is
        // set, the result becomes NONE.
        MovementDirection direction = 0;

        if(_rigidbody.velocity.x < 0) direction |= MovementDirection.LEFT;
        else if(_rigidbody.velocity.x > 0) direction |= MovementDirection.RIGHT;

        if(_rigidbody.velocity.y < 0) direction |= MovementDirection.DOWN;
        else if(_rigidbody.velocity.y > 0) direction |= MovementDirection.UP;

        if(direction.Equals((MovementDirection)0)) direction = MovementDirection.NONE;

        return direction;
    }

    private MovementDirection GetRequestedMovingDirection() {
        MovementDirection direction = 0;

        // D wins over A, and S wins over jump; a fresh press of Space or W jumps anywhere, but a
        // held key only requests a jump while grounded.
        if(Input.GetKey(KeyCode.D)) direction |= MovementDirection.RIGHT;
        else if(Input.GetKey(KeyCode.A)) direction |= MovementDirection.LEFT;

        if(Input.GetKey(KeyCode.S)) direction |= MovementDirection.DOWN;
        else if(Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.W)) direction |= MovementDirection.UP;
       else if( _grounded && (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.W))) direction |= MovementDirection.UP;

        if(direction.Equals((MovementDirection)0)) direction = MovementDirection.NONE;

        return direction;
    }

    private bool HitGround() {
        // True on the frame when vertical velocity becomes exactly zero after being non-zero.
        if(!_previousVelocity.y.Equals(0) && _rigidbody.velocity.y.Equals(0)) return true;
        return false;
    }

    private bool LeftGround() {
        if(_previousVelocity.y.Equals(0) && !_rigidbody.velocity.y.Equals(0)) return true;
        return false;
    }

    private bool CanJump() {
        // Example: JumpModifier 2 allows a jump while the count is 0, 1 or 2, three jumps in all.
        if(_jumpsSinceLastGrounded < JumpModifier+1) return true;
        return false;
    }

}

/// <summary>
/// Flags enum: values are combined with | and tested with &amp;, and each value, NONE included, is
/// a distinct bit.
/// </summary>
[System.Flags]
public enum MovementDirection {
    NONE    = 0x1,
    UP      = 0x2,
    DOWN    = 0x4,
    LEFT    = 0x8,
    RIGHT   = 0x10,
}
