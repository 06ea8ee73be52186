using UnityEngine;

/// <summary>
/// Platformer motion on a CharacterController. Each Update reads input, applies gravity and
/// jumping, follows any moving platform, then moves.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("2D Platformer/Controller2D")]
public class Controller2D : MonoBehaviour {
	
	//This is the spawn point, this transform has to set in the inspector in order for the player to reset
	//back to it upon player death
	public Transform spawnPoint;
	public PlatformerControllerMovement movement;
	public PlatformerControllerJumping jump;
	
	private CharacterController controller;
	private Transform activePlatform;
	private Vector3 activeLocalPlatformPoint;
	private Vector3 activeGlobalPlatformPoint;
	private Vector3 lastPlatformVelocity;	
	private bool areEmittersOn;
	
	public bool canControl=true;
	
	
	[System.Serializable]
	public class PlatformerControllerMovement
	{
		// The speed when walking
		public float walkSpeed = 3.0f;		
		
		public float runSpeed = 10.0f;
		
		// How fast can the player change direction while in the air
		public float inAirControlAcceleration = 1.0f;
		
		// gravity of the character
		public float gravity = 60.0f;
		
		public float maxFallSpeed = 20.0f;
		
		// How fast does the character change speeds?  Higher is faster.
		public float speedSmoothing = 20.0f;
		
		// This controlls how fast the the character rotates
		public float rotationSmoothing = 10.0f;
		
		// Unserialized fields
		[System.NonSerialized]
		public float verticalSpeed = 0.0f;
		[System.NonSerialized]
		public float speed; // The current movement speed
		[System.NonSerialized]
		public bool isMoving = false;
		[System.NonSerialized]
		public CollisionFlags collisionFlags;
		[System.NonSerialized]
		public Vector3 direction = Vector3.zero;
		[System.NonSerialized]
		public Vector3 velocity;
		[System.NonSerialized]
		public Vector3 inAirVelocity = Vector3.zero;

		[System.NonSerialized]
		public float hangTime = 0.0f;
	}
	
	[System.Serializable]
	public class PlatformerControllerJumping
	{
		// Can the character jump
		public bool enabled = true;
		
		// How high do we jump when trying to jump and walking
		public float height = 1.0f;
		
		// How high do we jump when trying to jump and trotting
		public float extraHeight = 4.1f;
		
		public float doubleJumpHeight= 2.1f;
		
		// This prevents inordinate jumps and jumps in mid air
		// It is the time in seconds that has to pass before the jump can occur
		[System.NonSerialized]
		public float repeatTime = 0.05f;
		[System.NonSerialized]
		public float timeout = 0.15f;
		[System.NonSerialized]
		public float lastButtonTime = -10.0f;
		
		// Last time the jump occurred
		[System.NonSerialized]
		public float lastTime = -1.0f;
		[System.NonSerialized]
		public bool jumping = false;
		[System.NonSerialized]
		public bool doubleJumping = false;
		[System.NonSerialized]
		public bool canDoubleJump=false;
		[System.NonSerialized]
		public bool reachedApex = false;
		[System.NonSerialized]
		public float lastStartHeight = 0.0f;
		
	}
	
	void Awake ()
	{
		// Fresh instances replace whatever the inspector serialized, so the class defaults are
		// what apply.
		movement = new PlatformerControllerMovement();
		jump = new PlatformerControllerJumping();
		
		movement.direction = transform.TransformDirection(Vector3.forward);
		
		controller = GetComponent<CharacterController>();
		// spawnPoint must be assigned before Awake, or Spawn fails.
		Spawn();
	}
	
	private void Spawn ()
	{				
		movement.verticalSpeed = 0.0f;
		movement.speed = 0.0f;
		transform.position=spawnPoint.position;
	}
	
	void OnDeath ()
	{
		Spawn();
	}

	
	private void UpdateSmoothedMovementDirection()
	{
		float h = Input.GetAxisRaw("Horizontal");
		if(!canControl)
			h=0;
		// Is the user pressing left or right?
		movement.isMoving = Mathf.Abs(h) > 0.1;
		
		// use the velocity for determining the character direction
		if(movement.isMoving)
			movement.direction = new Vector3(h, 0, 0);
		
		// Smooth the speed based on the current target direction
		float smoothness = movement.speedSmoothing * Time.deltaTime;
		
		// Choose target speed
		float targetSpeed=Mathf.Min(Mathf.Abs(h),1.0f);
		targetSpeed*=movement.runSpeed;
		
		// Each frame closes speedSmoothing*deltaTime of the gap. With 20 at 60 fps, that is a
		// third of it.
		movement.speed=Mathf.Lerp(movement.speed, targetSpeed, smoothness);
		
		movement.hangTime=0;
	}
	
	void FixedUpdate () 
	{
		// Keeps the character on the z = 21 plane whatever the controller does.
		transform.position=new Vector3(transform.position.x, transform.position.y,21);
	}
	
	private void ApplyJumping ()
	{
		// Prevent jumping too fast after each other
		if (jump.lastTime + jump.repeatTime > Time.time)
			return;
		
		// A press up to timeout (0.15 s) before landing still jumps on touchdown.
		if (controller.isGrounded && jump.enabled && Time.time < jump.lastButtonTime + jump.timeout) 
		{

			movement.verticalSpeed=CalculateJumpVerticalSpeed(jump.height);
			// Platform velocity carries into the jump.
			movement.inAirVelocity=lastPlatformVelocity;
			
			SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void ApplyGravity ()
	{
		bool willJump = Input.GetButton("Jump");
		if(!canControl)
			willJump=false;

		if(jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0.0)
		{
			jump.reachedApex=true;
			SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
		}
		
		// The double jump is armed either by releasing the button during the first jump or by
		// falling faster than 12 without having jumped, such as walking off an edge.
		if((jump.jumping && Input.GetButtonUp("Jump") && !jump.doubleJumping) || 
		(!controller.isGrounded && !jump.jumping && !jump.doubleJumping && movement.verticalSpeed < -12.0)) //rough check on karakter not moving upward/jumping
		{
			//we have gone into a fall
			jump.canDoubleJump=true;
		}
		
		//if we can double jump, we jump again after the user jumps
		//this only happens once after the first jump
		if(jump.canDoubleJump && Input.GetButtonDown("Jump") && !IsTouchingCeiling())
		{
			jump.doubleJumping = true;
			movement.verticalSpeed=CalculateJumpVerticalSpeed(jump.doubleJumpHeight);
			
			jump.canDoubleJump=false;
			
		}//end double jump check
		
		// Make the character jump higher with some button interaction.
		// The higher the player presses the longer he goes up :)
		if (jump.jumping && !jump.doubleJumping && movement.verticalSpeed > 0.0 && willJump && transform.position.y < jump.lastStartHeight + jump.extraHeight
		&& !IsTouchingCeiling())
		{
			// While jump is held below lastStartHeight+extraHeight, gravity is skipped and the
			// upward speed holds.
			return;
		}
		
		if (controller.isGrounded)
		{
			// A small downward speed keeps the controller pressed to the ground so isGrounded
			// stays true.
			movement.verticalSpeed = -movement.gravity * Time.deltaTime;
			jump.canDoubleJump=false;
		}
		else
		{			
			movement.verticalSpeed -= movement.gravity * Time.deltaTime;
		}
		
		// Caps falling at maxFallSpeed.
		movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
	}
	
	private float CalculateJumpVerticalSpeed (float targetJumpHeight)
	{
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * movement.gravity);
	}
	
	private void DidJump ()
	{
		//this simply notifies the script that we have in fact called the jump command, and it does what appropriate and needed
		jump.jumping = true;
		jump.reachedApex = false;
		jump.lastTime = Time.time;
		jump.lastStartHeight = transform.position.y;
		// Clears the buffered press so it cannot trigger a second jump.
		jump.lastButtonTime = -10;
	}
	
	private void UpdateEffects ()
	{
		// Emit effects based on if we're jumping and moving fast enough
		bool wereEmittersOn = areEmittersOn;
		areEmittersOn =jump.jumping && movement.verticalSpeed > 0;
		if (wereEmittersOn!=areEmittersOn)
		{
			
			ParticleEmitter[] particles = GetComponentsInChildren<ParticleEmitter>();

				foreach(ParticleEmitter emit in particles)
				{
					emit.emit = areEmittersOn;
				}

		}
	}
	

	
	//Our movment logic goes in here
	void Update () 
	{
		if (Input.GetButtonDown("Jump") && canControl)
		{
			jump.lastButtonTime = Time.time;
		}
		
		UpdateSmoothedMovementDirection();
		
		// Apply gravity and jumping logic
		ApplyGravity();
		// Runs after gravity so a new jump keeps its full starting speed this frame.
		ApplyJumping();
		
		// Moving platform support
		if (activePlatform != null)
		{
			Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
			Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
			transform.position = transform.position + moveDistance;
			// Remembered so a jump can inherit the platform's motion.
			lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;
		} else
		{
			lastPlatformVelocity = Vector3.zero;
		}
		
		// Cleared every frame. Only a qualifying hit during Move sets it again.
		activePlatform = null;
		
		
		Vector3 pos = transform.position;
		Vector3 velocity = (movement.direction * movement.speed) + new Vector3(0, movement.verticalSpeed, 0) + movement.inAirVelocity;
		velocity *= Time.deltaTime;
		
		movement.collisionFlags = controller.Move(velocity);
		movement.velocity = (transform.position - pos) / Time.deltaTime;
		
		// Moving platforms support
		if (activePlatform != null) 
		{
				// Records where the character sits on the platform so next frame's platform
				// movement can be applied.
				activeGlobalPlatformPoint = transform.position;
				activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
		}
		
		if (movement.direction.sqrMagnitude > 0.01 && !Input.GetButton("Fire3"))
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movement.direction), Time.deltaTime * movement.rotationSmoothing);
		}else // Reset the character rotation
		{
			// When not moving or while Fire3 is held, the character turns at a much faster rate.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(movement.direction), Time.deltaTime * 100);
		}

		
		
		// We are in jump mode but just became grounded
		if (controller.isGrounded) 
		{
			movement.inAirVelocity = Vector3.zero;
			if((jump.jumping)||(jump.doubleJumping))
			{
				jump.jumping=false;
				jump.doubleJumping=false;
				jump.canDoubleJump=false;
				SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);
				
				// The character changes his facing direction here
				Vector3 v=movement.direction * movement.speed + movement.inAirVelocity;
				if(v.sqrMagnitude > 0.01)
					movement.direction = v.normalized;
				
			}
			
		}
		
		UpdateEffects();

	}
	
	void OnControllerColliderHit (ControllerColliderHit hit)
	{		
		// Hits made while moving up are ignored.
		if (hit.moveDirection.y > 0.01) 
			return;
		// Make sure we are really standing on a straight platform
		// Not on the underside of one and not falling down from it either!
		if (hit.moveDirection.y < -0.9 && hit.normal.y > 0.9)
		{
			activePlatform = hit.collider.transform;
		}
	}
	
	// returns speed forward over the ground
	private float GetSpeed ()
	{
		return movement.speed;
	}
	
	private Vector3 GetVelocity ()
	{
		return movement.velocity;
	}
	
	private bool IsMoving ()
	{
		return movement.isMoving;
	}
	
	private bool IsJumping ()
	{
		return jump.jumping;
	}
	
	private bool IsDoubleJumping ()
	{
		return jump.doubleJumping;
	}
	private bool canDoubleJump ()
	{
		return jump.canDoubleJump;
	}
	
	private bool IsTouchingCeiling ()
	{
		return (movement.collisionFlags & CollisionFlags.Above) != 0;
	}

	
	private Vector3 GetDirection ()
	{
		return movement.direction;
	}
	
	private float GetHangTime ()
	{
		return movement.hangTime;
	}
	
	//Editor function that tags this object as the player
	void Reset()
	{
		// Called by the editor when the component is added or reset.
		gameObject.tag="Player";
	}
	
	/// <summary>
	/// Sets a value indicating whether this <see cref="Controller2D"/> is controllabled by the player.
	/// Use for cutscenes
	/// </summary>
	/// <value>
	/// <c>true</c> if controllable; otherwise, <c>false</c>.
	/// </value>
	void SetControllable( bool controllable )
	{
		canControl=controllable;
	}
}
