/*
 * Drives a side-scrolling runner through a CharacterController. FixedUpdate pushes the character
 * along x by a speed built from GameStats, and pins z. UpdateMe reads jump presses from touches on
 * the left half of the screen, then runs gravity, jumping, moving-platform following and the
 * controller move, in that order. Awake parks the character far above the level, and one second
 * later Spawn moves it to spawnPoint and sets entered, which UpdateMe needs before it does
 * anything. Jump state, the ground flag and the spawn point are shared with other code through
 * GameStats.
 */
using UnityEngine;

/// <summary>
/// Awake fetches this component with GetComponent, so the attribute guarantees it is there.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("2D Platformer/Controller2DFixedX")]
public class Controller2DFixedX : MonoBehaviour {
	
	/// <summary>
	/// When on, the "Jump" button also counts as a press, in addition to touches.
	/// </summary>
	public bool keyboardDebugOn = false;

	public ParticleEmitter fumoPiedi;
	public ParticleEmitter energiaTonico;
	public ParticleEmitter esplosioneSalto;
	
	public Transform 	spawnPoint;
	
	/// <summary>
	/// Inspector tuning plus runtime state; fields marked NonSerialized are not saved by Unity, so
	/// they always start from their initializers.
	/// </summary>
	[System.Serializable]
	public class PlatformerControllerMovementY{
		// The speed when walking
		public float walkSpeed;
		/// <summary>
		/// At full input, the target horizontal speed is the input magnitude times runSpeed.
		/// </summary>
		public float runSpeed;
		//With this you can set the general speed of the acceleration up to max speeds (walk,trot,run)
		public float speedSmoothing;
		//Whit this you can set the general speed of the rotation that this character can do
		public float rotationSmoothing;
		[System.NonSerialized]
		public float verticalSpeed = 0.0f;
		public float inAirControlAcceleration =1.0f;
		/// <summary>
		/// Acts as downward acceleration each frame and also sets jump launch speed through sqrt(2
		/// * height * gravity).
		/// </summary>
		public float gravity = 60.0f;
		[System.NonSerialized]
		public float speed = 0.0f;
		[System.NonSerialized]
		public bool isMoving = false;
		
		/// <summary>
		/// ApplyGravity clamps verticalSpeed to no lower than -maxFallSpeed.
		/// </summary>
		public float maxFallSpeed = 20f;
		
		[System.NonSerialized]
		public CollisionFlags collisionFlags;
		[System.NonSerialized]
		public Vector3 velocity;
		[System.NonSerialized]
		public float hangTime = 0.0f;
		
		[System.NonSerialized]
		public Vector3 direction = Vector3.zero;
		[System.NonSerialized]
		public Vector3 inAirVelocity = Vector3.zero;
	}
	
	[System.Serializable]
	public class PlatformerControllerJumping{
		public bool enabled = true;
		
		/// <summary>
		/// With gravity 60, a height of 7 gives a launch speed of sqrt(840), about 28.98; a
		/// doubleJumpHeight of 5.1 gives sqrt(612), about 24.74.
		/// </summary>
		public float height = 7f;
		public float doubleJumpHeight = 5.1f;
		/// <summary>
		/// Bounds the height above the jump start below which the extra power jump in ApplyGravity
		/// can skip gravity.
		/// </summary>
		public float extraHeight = 0;
		[System.NonSerialized]
		public float repeatTime = 0.05f;
		[System.NonSerialized]		
		public float timeout = 0.15f;
		[System.NonSerialized]
		public float lastButtonTime = -10f;
		[System.NonSerialized]
		public float lastTime = -1f;
		
		[System.NonSerialized]
		public bool jumping = false;
		
		[System.NonSerialized]
		public bool doubleJumping = false;
		
		[System.NonSerialized]
		public bool canDoubleJump = false;
		
		
		[System.NonSerialized]
		public bool reachedApex = false;
		[System.NonSerialized]
		public float lastStartHeight = 0.0f;
	}	
	
	//This values will be called from others scripts
	public PlatformerControllerMovementY movement;
	
	public PlatformerControllerJumping jump;
	
	public bool canControl = true;
	
	private CharacterController controller;
	
	/// <summary>
	/// Set by OnControllerColliderHit during controller.Move and cleared before each move, so it is
	/// non-null only if the last move landed on something.
	/// </summary>
	private Transform activePlatform;
	private Vector3 activeLocalPlatformPoint;
	private Vector3 activeGlobalPlatformPoint;
	
	private Vector3 lastPlatformVelocity;
	
	private bool areEmittersOn = false;
	/// <summary>
	/// premutoJump means a fresh press this frame; ancoraPremutoJump means a touch that is still
	/// held.
	/// </summary>
	private bool premutoJump;
	private bool	ancoraPremutoJump;
	
	/// <summary>
	/// Gates all of UpdateMe until Spawn has run.
	/// </summary>
	private bool entered=false;
	
	private Transform myTransform;
	public Transform ombra;
	private Vector3 ombraScale;
	
	/// <summary>
	/// The default of 500 is replaced in Awake.
	/// </summary>
	private int halfScreen=500;
	/// <summary>
	/// FixedUpdate writes this z back into the position every step.
	/// </summary>
	private float zAttuale=21;
	
	
	void Awake (){
		ombraScale=ombra.localScale;
		
		// A 1080-pixel-wide screen gives 540.
		halfScreen=(int)(Screen.width*0.5f);
		
		myTransform = transform;
		// The jump settings set on the component are kept; only a missing set gets the defaults.
		if(jump == null) jump = new PlatformerControllerJumping();
		controller = GetComponent<CharacterController>();
		
		// Keeps the character out of play until Spawn moves it.
		myTransform.position=new Vector3(myTransform.position.x,3000,myTransform.position.z);  
		
		Invoke("Spawn",1);
	}
	
	/// <summary>
	/// Speeds are zeroed before the move so the character does not carry momentum into the respawn.
	/// </summary>
	void Spawn(){
		entered=true;
		movement.verticalSpeed = 0f;
		movement.speed = 0f;
		
		myTransform.position=spawnPoint.position;   
		
		GameStats.spawnPoint=spawnPoint.position;   
	}
	
	/// <summary>
	/// Clears entered, but Spawn sets it again at once, so the respawn happens immediately.
	/// </summary>
	void OnDeath(){
		entered=false;
		Spawn();
	}
	
	/// <summary>
	/// Only raw axis input is used, and only while canControl is set; otherwise h stays 0 and the
	/// character slows to a stop.
	/// </summary>
	void UpdateSmoothedMovementDirection (){
		float h =0;
		
		if (canControl){
			h=Input.GetAxisRaw("Horizontal");
		}
		movement.isMoving = Mathf.Abs (h) > 0.1;
		
		if (movement.isMoving){
			// Direction is updated only while moving, so it keeps the last heading once input
			// stops; the sign of h lives here, and speed is always non-negative.
			movement.direction=new Vector3(h,0,0);
		}
		
		// With speedSmoothing 10 and a frame time of 0.02, speed moves 20% of the way to the
		// target each frame; Lerp clamps the factor at 1.
		float smooth = movement.speedSmoothing * Time.deltaTime;
		
		// set the speed
		float targetSpeed = Mathf.Min (Mathf.Abs (h), 1.0f);
		
		targetSpeed *= movement.runSpeed;
		
		movement.speed = Mathf.Lerp (movement.speed, targetSpeed, smooth);
		movement.hangTime=0;
	}
	
	void ApplyJumping (){
		
		
		// Prevent jumping too fast after each other	
		if (jump.lastTime + jump.repeatTime > Time.time){
			return;
		}
		
		// ApplyGravity runs first and sets a small downward speed when grounded; this jump speed
		// then replaces it.
		if (controller.isGrounded && jump.enabled && Time.time < jump.lastButtonTime + jump.timeout) {
			movement.verticalSpeed = CalculateJumpVerticalSpeed(jump.height);
			
			// lastPlatformVelocity is still from the previous UpdateMe, because platform velocity
			// is computed after this call.
			movement.inAirVelocity = lastPlatformVelocity;
			
			DidJump();
		}
	}
	
	/// <summary>
	/// Decides double jumps, the extra power jump and gravity. An early return in the power-jump
	/// case skips the grounded reset and the fall-speed clamp for that frame.
	/// </summary>
	void ApplyGravity (){
		var ctrl=ancoraPremutoJump;
		if (!canControl)
			ctrl=false;
		
		// A double jump is armed once the first jump's button is no longer held, or when the
		// character falls faster than 12 without having jumped, for example after walking off an
		// edge.
		if ((jump.jumping && !ancoraPremutoJump && !jump.doubleJumping) || (!controller.isGrounded && !jump.jumping && !jump.doubleJumping && movement.verticalSpeed<-12) )
			jump.canDoubleJump=true;
		
		// Needs a fresh press this frame and no ceiling contact from the last move; the launch
		// speed replaces verticalSpeed outright.
		if ( (jump.canDoubleJump) && premutoJump && !IsTouchingCeiling() ){
			jump.doubleJumping = true;
			GameStats.doubleJump=true;
			//jump up in the air
			esplosioneSalto.emit=true;
			Invoke("StopEsplsioneEmit",0.3f);
			movement.verticalSpeed = CalculateJumpVerticalSpeed (	jump.doubleJumpHeight);
			jump.canDoubleJump=false;
		}
		
		
		// Gravity is skipped for this frame while the first jump is rising, the button is held and
		// controllable, the character is below lastStartHeight + extraHeight and not touching a
		// ceiling.
		var extraPowerJump = jump.jumping && !jump.doubleJumping && movement.verticalSpeed > 0.0f && ctrl && myTransform.position.y < jump.lastStartHeight + jump.extraHeight;
		if (extraPowerJump){
			if (!IsTouchingCeiling()){
				return;
			}	
		}
		
		// A small downward push each grounded frame keeps the controller touching the floor so
		// isGrounded stays true: gravity 60 at a frame time of 0.02 gives -1.2.
		if (controller.isGrounded) {
			movement.verticalSpeed = -movement.gravity * Time.deltaTime;
			jump.canDoubleJump=false;
		}
		else {
			movement.verticalSpeed -= movement.gravity * Time.deltaTime;
		}
		
		movement.verticalSpeed = Mathf.Max (movement.verticalSpeed, -movement.maxFallSpeed );
		
	}
	
	/// <summary>
	/// Launch speed from v = sqrt(2gh); a height of 7 with gravity 60 gives about 28.98.
	/// </summary>
	float CalculateJumpVerticalSpeed (float targetJumpHeight){	
		return Mathf.Sqrt (2 * targetJumpHeight * movement.gravity);
	}
	
	void DidJump (){
		jump.jumping = true;
		jump.reachedApex = false;
		jump.lastTime = Time.time;
		jump.lastStartHeight = myTransform.position.y;
		// Uses up the buffered press so one press gives at most one jump.
		jump.lastButtonTime = -10;
	}
	
	/// <summary>
	/// True while jump.jumping is set and the character is moving up.
	/// </summary>
	void UpdateEffects (){
		areEmittersOn = jump.jumping && movement.verticalSpeed > 0.0f;
	}
	
	
	/// <summary>
	/// Moves x directly on the transform rather than through the controller. Time.deltaTime inside
	/// FixedUpdate returns the fixed step.
	/// </summary>
	void FixedUpdate(){
		
		if (!GameStats.player_dontcontroll){
			// Forward speed is the sum of three GameStats terms; while becomeMeal is set it is
			// replaced by a flat 6.
			var realSpeed = GameStats.attracter+GameStats.sprinter+GameStats.xSwipeDelimiter;
			
			if (!GameStats.becomeMeal){
				// Spawns a child particle emitter on every step while sprinter equals SPRINT_POWER
				// exactly.
				if (GameStats.sprinter==GameStats.SPRINT_POWER){
					var ciccia =Instantiate(energiaTonico,myTransform.position,Quaternion.identity) as ParticleEmitter;
					ciccia.transform.parent=myTransform;
				}
			}else{
				realSpeed=6;
			}
			
			var xpos= myTransform.position.x + realSpeed* Time.deltaTime;
			// Ahead of the spawn x, sprint decays by an extra factor of 0.7; at or behind it, the
			// swipe term is cleared instead.
			if (xpos> spawnPoint.position.x){
				GameStats.sprinter*=0.7f;
			}else{
				GameStats.xSwipeDelimiter=0;
			}
			
			myTransform.position=new Vector3(xpos,myTransform.position.y,zAttuale);    
			
			
			// Decays sprint each step and snaps it to 0 below 0.1, so it does not shrink forever.
			GameStats.sprinter*=GameStats.SPRINT_REDUCER;		
			if (GameStats.sprinter<0.1f){
				GameStats.sprinter=0;
			}
		}
	}
	
	/// <summary>
	/// Public per-frame step; canControl is copied from GameStats on every call, so SetControllable
	/// lasts only until the next call.
	/// </summary>
	public void UpdateMe(){		
		canControl= (GameStats.canControl);
		
		if (entered){
			premutoJump=false;
			ancoraPremutoJump=false;
			
			// When several touches qualify, the last one decides. Began means a press, Moved and
			// Stationary mean held. Any other phase clears both.
			foreach(Touch touch in Input.touches){    
				// Only touches left of the center band and below the pause limit count: with
				// halfScreen 540 and centroAreaFranca 40, touches need x below 500.
				if (touch.position.x<(halfScreen-GameStats.centroAreaFranca)){
					if(touch.position.y<GameStats.limiteYtouchPausa){
						if(touch.phase==TouchPhase.Began){
							premutoJump=true;
						}else if(touch.phase==TouchPhase.Moved || touch.phase==TouchPhase.Stationary){
							ancoraPremutoJump=true;
							premutoJump=false;
						}else{
							premutoJump=false;
							ancoraPremutoJump=false;
						}
					}                    
				}
			}
			
			if (keyboardDebugOn){
				if (Input.GetButtonDown ("Jump")) {
					premutoJump=true;
				}
			}
			
			// One-shot forced press that is cleared as soon as it is read.
			if (GameStats.finalJump){
				premutoJump=true;
				GameStats.finalJump=false;
			}
			
			// Buffers the press time for ApplyJumping; presses made while not controllable are
			// dropped.
			if (premutoJump && canControl ){
				jump.lastButtonTime = Time.time;
			}
			
			UpdateSmoothedMovementDirection();
			
			// Apply gravity
			
			// - extra power jump modifies gravity
			if (controller){
				ApplyGravity ();
			}
			// Apply jumping logic
			
			if (controller != null){
				ApplyJumping();
			}
			
			// Moving platform support
			if (activePlatform != null) {
				// Only the platform's vertical motion is carried; x is zeroed because FixedUpdate
				// owns x.
				var newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
				var 	moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
				moveDistance.x=0;
				myTransform.position = myTransform.position + moveDistance;
				lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;		
				lastPlatformVelocity.x=0;
			}
			else {
				lastPlatformVelocity = Vector3.zero;		
			}
			
			// Cleared so that only collisions from the coming Move can set it again.
			activePlatform = null;
			
			var oldPosition =myTransform.position;
			
			// For example, speed 8 along (1,0,0), vertical -1.2 and a frame time of 0.02 give a
			// move of (0.16, -0.024, 0).
			var	currentMovementOffset = movement.direction * movement.speed + new Vector3 (0, movement.verticalSpeed, 0) + movement.inAirVelocity;
			currentMovementOffset *= Time.deltaTime;
			movement.collisionFlags = controller.Move (currentMovementOffset);
			// Velocity comes from the distance actually moved, after collisions, not from the
			// requested offset.
			movement.velocity = ((myTransform.position - oldPosition)/Time.deltaTime);
			
			// Save lastPosition for velocity calculation. We want velocity to respond instantly to changes in acceleration, so we go ahead and set last position.
			if (activePlatform != null) {
				// Stores the contact point in world and platform-local space so the next call can
				// measure how far the platform moved.
				activeGlobalPlatformPoint = myTransform.position;
				activeLocalPlatformPoint = activePlatform.InverseTransformPoint(myTransform.position);
			}
			// We are in jump mode but just became grounded
			if (controller.isGrounded) {
				// Landing clears all jump state and tells other components on this object through
				// DidLand.
				movement.inAirVelocity = Vector3.zero;
				if (jump.jumping || jump.doubleJumping ) {			
					jump.jumping = false;
					jump.doubleJumping=false;
					jump.canDoubleJump=false;
					GameStats.doubleJump= false;
					SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);

					// inAirVelocity was just zeroed, so this is direction times speed; it is
					// normalized only when speed is above 0.1 for a unit direction.
					var jumpMoveDirection = movement.direction * movement.speed + movement.inAirVelocity;
					if (jumpMoveDirection.sqrMagnitude > 0.01){
						movement.direction = jumpMoveDirection.normalized;
					}
				}
			}
			
			
			GameStats.ground= controller.isGrounded;
			
			
			// The shadow is shown only while grounded.
			ombra.renderer.enabled=controller.isGrounded;
			
			// Switches the shadow scale between (180, 380) and (200, 280) in x and z on every
			// call.
			if (ombraScale.z==380){
				ombraScale.z=280;
				ombraScale.x=200;
			}
			else{
				ombraScale.z=380;
				ombraScale.x=180;
			}
			ombra.localScale=ombraScale;
		}
	}
	
	/// <summary>
	/// Invoked 0.3 seconds after a double jump.
	/// </summary>
	void StopEsplsioneEmit(){
		esplosioneSalto.emit=false;
	}
	
	
	/// <summary>
	/// Hits while moving up are ignored; a platform is taken only when moving steeply down onto a
	/// nearly flat top, with the normal's y above 0.9.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit){
		if (hit.moveDirection.y > 0.01f) 
			return;
		
		if (hit.moveDirection.y < -0.9f ) {
			
			if (hit.normal.y > 0.9f){
				activePlatform=hit.collider.transform;	
			}
			
		}
	}
	
	// Various utility functions
	
	float 	GetSpeed (){
		return movement.speed;
	}
	
	
	Vector3 GetVelocity (){
		return movement.velocity;
	}
	
	bool 	IsMoving (){
		return movement.isMoving;
	}
	
	bool 	IsJumping (){
		return jump.jumping;
	}
	
	bool 	IsDoubleJumping (){
		return jump.doubleJumping;
	}
	
	bool 	canDoubleJump (){
		return jump.canDoubleJump;
	}
	
	
	/// <summary>
	/// Reads the flags from the last controller.Move.
	/// </summary>
	bool 	IsTouchingCeiling (){
		return (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;
	}
	
	
	Vector3 GetDirection (){
		return movement.direction;
	}
	
	float 	GetHangTime(){
		return movement.hangTime;
	}
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, which tags the object
	/// as Player.
	/// </summary>
	void Reset (){
		gameObject.tag = "Player";
	}
	
	/// <summary>
	/// Overwritten by GameStats.canControl at the next UpdateMe.
	/// </summary>
	void SetControllable (bool controllable){
		canControl = controllable;
	}
	   
}
