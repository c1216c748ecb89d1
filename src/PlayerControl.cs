using UnityEngine;

public class PlayerControl : MonoBehaviour {
	
	public AudioClip[] hitSound;
	public AudioClip coinPickUp;
	
	//States
	public bool canMount = false; //player can mount the horse
	public bool canRide = false; //player can mount the buggy
	public bool canClimb = false; //player can climb the ladder
	public bool canClimbOff = false;
	public bool onLadder = false; //player is on ladder
	public bool atWall = false;
	

	
	//Gameobjects
	public GameObject currentWall;
	public GameObject currentHorse; //currently recognized horse gameobject
	public GameObject currentRide; //currently recognized ride gameobject
	public GameObject currentRagdoll; //currently attached ragdoll
	public Transform CurrentRagdollForearm; //used for connecting the ragdoll and player
	public Transform CurrentRagdollHand; //used for connecting the ragdoll and player
	public CharacterJoint spring; //used for connecting the ragdoll and player
	
	//Transforms
	Transform myHand; //players hand bone
	Transform myForearm; //the players forearm           
	Transform onHorse; //The transform on the back of the horse we use to position the player for riding
	Transform offHorse; //The transform on the side of the horse after dismount
	Transform horsebackBone; //the bone on the back of the horse that the forms the players transform - needed to have the player move with the horse
	Transform torso; //used to control the animation blending on the torso
	Transform ladder; //top trigger for ladder mount to know where to position the player
	Transform head; 
	Transform carSeat; //stores the transform of the seat in the buggy
	Transform carDisMount; //stores the transform of the dismount spot for the buggy
		
	//Floats
	public float fallingTime; // used for deciding the fall damage the player takes from falling for longer than an elapsed time
	float distToRagdoll;
	
	//Movement related
	public float speed = 2f;
	public float runSpeed = 5f;
	public float crouchSpeed = 1f;
	public float backSpeed = 1f;
	public float rotationSpeed = 100f;
	public float jumpForce = 7f;
	float gravityFallDown = 0.0f;
	
	//Player Health
	public float health = 100f;
	public float fallDamage = 10f;
	
		//Pushing box related
		Vector3 pushDirection;
		float pushPower = 1f;
		float pushPowerRun = 3f;
		
		//Shoot box related
		float shotForce = 8f;
		
	private Vector3 moveDirection = Vector3.zero;
	private float gravity = 5.0f;
	
	//Booleans
	public bool running;
	public bool jumping;
	public bool crouching;
	public bool pushing;
	public bool carring;
	public bool fighting;
	public bool boxCanBePicked;
	public bool dragging;
	
	CharacterController charContrl;
	RaycastHit hit;
	GlobalVars ptrGlobalVarsScript; //points to the script attached to main game object _GlobalVariables
	
	GameObject GlobalVarsObj; // Points to object main game object _GlobalVariables
	GameObject objPlayer;
	GameObject pickBox;
	GameObject elevator;
	GameObject sword;
	GameObject grappleGun;
	GameObject portalGun;
	GameObject buildParticle;
	Rigidbody pushBox;
	
	void Start () {
		charContrl = GetComponent<CharacterController>();
		grappleGun = GameObject.Find("grappleGun");
		sword = GameObject.Find("sword");
		portalGun = GameObject.Find("portalGun");
		buildParticle = GameObject.Find("buildParticle");
		GlobalVarsObj = GameObject.Find("_GlobalVariables");
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars));
		objPlayer = GameObject.FindWithTag("Player");
		torso = GameObject.FindWithTag("torso").transform;
		myHand = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand");
		myForearm = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm");
		
		animation.wrapMode = WrapMode.Loop;
		animation["jump"].wrapMode = WrapMode.Once;
		animation["backFlip"].wrapMode = WrapMode.Once;
		animation["slash"].wrapMode = WrapMode.Once;
		animation["slashOnHorse"].wrapMode = WrapMode.Once;
		animation["shot"].wrapMode = WrapMode.Once;
		
		animation["jump"].layer = 1;
		animation["backFlip"].layer = 1;
		animation["push"].layer = 1;
		animation["pick"].layer = 1;
		animation["shot"].layer = 1;
		animation["slash"].layer = 1;
		animation["slashOnHorse"].layer = 1;
		animation["standUp"].layer = 1;
		animation["jump"].speed = 0.8f;
		animation.Stop();
		
		
	}
	
	void Update() {
		
		// SET ANIMATION STATE
		if (charContrl.velocity.y < 0) {
			 animation.CrossFade("falling");
		}
	
		//ignore the rest of the code if the playre is lying down
		if (ptrGlobalVarsScript.islying == false) {
			// ignore this if the player is riding anything
			if ((ptrGlobalVarsScript.isRiding == false) && (ptrGlobalVarsScript.isMounted == false)) {
				
				//set players state for falling damage
				if (!charContrl.isGrounded && !onLadder) {
					fallingTime = fallingTime + Time.deltaTime;
					
				} else {
					fallingTime = 0;
				}
				
				
				//Set the basic gravity
				if (!charContrl.isGrounded || !onLadder) { 				
	            	// While jumping, vertical motion comes only from gravityFallDown in the jump
	            	// block below.
	            	if (!jumping) {
					moveDirection.y -= gravity/2 * Time.deltaTime; 
					charContrl.Move(moveDirection * Time.deltaTime);
					if (charContrl.isGrounded) {
						moveDirection.y = 0; // landed: no downward speed is kept
					}}
				}
				
				//SET IDLE ANIMATION
				if (Input.GetAxis("Vertical") == 0 || Input.GetAxis("Horizontal") == 0 || !jumping) { 
				    if (!jumping) {
						animation.CrossFade("idle"); 
						 if (dragging) {
							animation.CrossFade("idleDrag");
						}
						if (atWall) {
							animation.CrossFade("wallSneakIdle");
						}
					}
				}
				
				// ignore the basic controls if the plyer is using the hook
				if (!ptrGlobalVarsScript.isHooked) {
				//SET MOVES FWD RUN BACK 
				  //forward move
				  if (Input.GetAxis("Vertical") > 0 && !running && !dragging && !onLadder) {
					  charContrl.Move(transform.forward * speed * Time.deltaTime);					
				      if (!jumping) {
						animation["walk"].speed = 1;
						animation.CrossFade("walk");
						}
				   }
				   //forward run
				  if (Input.GetAxis("Vertical") > 0 && running && !onLadder) {
					  charContrl.Move(transform.forward * runSpeed * Time.deltaTime);
					  if (!jumping) {
					  animation.CrossFade("run");
					  }
				   }
				   //forward crouch
				   if (Input.GetAxis("Vertical") > 0 && crouching && !pushing && !running && !onLadder) {
					  charContrl.Move(transform.forward * crouchSpeed * Time.deltaTime);
					  animation.CrossFade("crouch"); 
				   }
				   
				   // back walk
			   	  if (Input.GetAxis("Vertical") < 0 && !onLadder && !animation.IsPlaying("backFlip")) {
					  // Backing up plays the walk clip at half speed in reverse.
					  charContrl.Move(transform.forward * -backSpeed * Time.deltaTime);
					  animation["walk"].speed = -0.5f;
					  if (!jumping) {
						animation.CrossFade("walk");
						}
					  if (dragging) {
						animation.CrossFade("walkDrag");
					  }
					}
					if (animation.IsPlaying("backFlip")) {
					    charContrl.Move(transform.forward * Time.deltaTime * -3f);
					}
					
					// rotating controls
					if (Input.GetAxis("Horizontal") > 0 && !onLadder && !atWall) {  
					transform.Rotate(0, Input.GetAxis("Horizontal") * rotationSpeed * Time.deltaTime, 0);
					    if (Input.GetAxis("Vertical") == 0) {
							animation.CrossFade("rotate");       				
				        }
					 }
				   	 if (Input.GetAxis("Horizontal") < 0 && !onLadder && !atWall) {
					 transform.Rotate(0, Input.GetAxis("Horizontal") * rotationSpeed * Time.deltaTime, 0);        			
					    if (Input.GetAxis("Vertical") == 0) {
							animation.CrossFade("rotate");
						}
				   }
				   
				   
				   
				}
				//STRAFE LEFT STRAFE RIGHT
				if (Input.GetAxis("Horizontal") > 0 && atWall) { // strafe right
					// Along a wall the hero faces away from it, so right input moves along
					// negative transform.right.
					charContrl.Move(transform.right * -speed/2 * Time.deltaTime);                       
					animation.CrossFade("wallSneakRight");
				}
				if (Input.GetAxis("Horizontal") < 0 && atWall) { //strafe left 
					charContrl.Move(transform.right * speed/2 * Time.deltaTime);                      
					animation.CrossFade("wallSneakLeft");
				}
				
				 //JUMP Move
				   if(Input.GetButtonDown("Jump") && 
				   !jumping && 
				   !carring && //ignore this while player is carrying a box
				   !dragging && //ignore this while dragging a ragdoll
				   !onLadder) { //ignore this while climbing a ladder
				     animation.CrossFade("jump");
				     gravityFallDown = jumpForce;
				     jumping = true;
					
				     //BackFlip Move
						if (Input.GetAxis("Vertical") < 0) {
						animation.CrossFade("backFlip");
						gravityFallDown = jumpForce;
						jumping = true;
						}
				   }

				   //OFF LADDER
				   // jump can be used to dismount the ladder
				   if(Input.GetButtonDown("Jump") && onLadder) {
					canClimb = false;
					onLadder = false;
					ladder = null;
					transform.parent = null; //detach from the ladder transform					
				   }
				   
				//JUMPING
				   if (jumping && !onLadder) { //ignore the jump code if player is on a ladder					
					 // gravityFallDown starts at jumpForce and drops by gravity per second, e.g. 7
					 // - 5 * 1.4 = 0 after about 1.4 s, after which the hero moves downward until
					 // grounded.
					 charContrl.Move(transform.up * gravityFallDown * Time.deltaTime);
					 gravityFallDown -= gravity * Time.deltaTime;
				   }
				   
				   //Ground reset
				   if (charContrl.isGrounded == true) {
				      jumping = false;
				   }
				   
				   //RUN PRESS
				   if (Input.GetKeyDown (KeyCode.LeftShift) && !crouching) {
				      running = true;
				   }
				   //RUN RELEASE
				   if (Input.GetKeyUp(KeyCode.LeftShift)) {
				      running = false;
				   }
				   
				   //CROUCH PRESS
				   if (Input.GetKeyDown (KeyCode.C) && !dragging) {
				      crouching = true;
				   }
				   //CROUCH RELEASE
				   if (Input.GetKeyUp(KeyCode.C)) {
				      crouching = false;
				   } 
				  
				  //MOUNT HORSE
				   if (Input.GetKeyDown(KeyCode.E) && canMount == true && ptrGlobalVarsScript.isMounted == false && !jumping) {					
					MountHorse();
					
				   }
				  
				  //MOUNT RIDE
				   if (Input.GetKeyDown(KeyCode.E) && canRide == true) {					
					MountBuggy();
					
				   }
				   
				   if (ptrGlobalVarsScript.isHooked) {
					animation.Play("grapple");
				   }
				    
				   // DRAG RAGDOLL
				   // if no ragdoll currently pin up a ragdoll in front of you by pressing E
				    if (Input.GetKeyDown(KeyCode.E)  && !dragging && currentRagdoll != null && (currentRagdoll.GetComponent(typeof(CharacterController))==null) && distToRagdoll <= 2) { 
						// The hand is made kinematic and parented to the player's hand so it
						// follows exactly, while the spring joint holds the rest of the body.
						CurrentRagdollHand.rigidbody.isKinematic = true;
						spring.connectedBody = CurrentRagdollHand.rigidbody;
						CurrentRagdollHand.transform.position = myHand.transform.position;
						CurrentRagdollHand.transform.parent = myHand.transform;
						dragging = true;						
					}
					// to ungrab the ragdoll press F
					if (Input.GetKeyDown(KeyCode.F) && dragging == true) { 
						// Releasing returns the hand to its own forearm and reconnects the spring
						// to the player's forearm rigidbody.
						CurrentRagdollHand.rigidbody.isKinematic = false;
						CurrentRagdollHand.transform.parent = CurrentRagdollForearm.transform;
						spring.connectedBody = myForearm.rigidbody;
						dragging = false;
					}
		
				}
				
				// Stuff that can be done while riding
				
				if (ptrGlobalVarsScript.isRiding == true) {
					// DISMOUNT BUGGY
					animation.Play("ride");
				   if (Input.GetKeyDown(KeyCode.F)) {
					DismountBuggy();
					ptrGlobalVarsScript.isRiding = false;
					}
				}
				
				// Stuff that can be done while mounted
				
				//DISMOUNT HORSE
				if (ptrGlobalVarsScript.isMounted == true && ptrGlobalVarsScript.horseInAir == false) {
					animation.Play("ride");
				   if (Input.GetKeyDown(KeyCode.F)) {
					Dismount();
					ptrGlobalVarsScript.isMounted = false;
					}
				}
					
					// BOX PICK UP
					
					if (Input.GetMouseButtonDown(1) && boxCanBePicked) {
					
						carring = true;
						PickAnimation();
						head = GameObject.FindWithTag("head").transform;
						pickBox.transform.parent = objPlayer.transform;
						// The box is lifted to 1.7 times the head's world height, e.g. head at y =
						// 1.6 puts it at 2.72; this scales with world height, not head offset.
						pickBox.transform.position = new Vector3(head.position.x, head.position.y*1.7f, head.position.z); // rising box to hover over the players head
						pickBox.transform.rotation = head.rotation;
						// Kinematic keeps physics from pulling the box out of the hands while it
						// is parented.
						pickBox.rigidbody.isKinematic = true; // disable gravity for the box while in hands
						jumping = false;						
					}
					// BOX THROW
					if (Input.GetMouseButtonUp(1) && carring) {
						pickBox.transform.parent = null;
						pickBox.rigidbody.isKinematic = false;							
						Vector3 forward = objPlayer.transform.forward;
						pickBox.rigidbody.AddForce(forward * 2 * shotForce);
						carring = false;
						boxCanBePicked = false;
						animation.CrossFade("push"); //do a whip like throw animation using the push one
						// jumping is reused here so the idle and walk crossfades skip and the
						// throw animation can play; ground contact clears it again.
						jumping = true; //make use of jumping boolean to ignore standard animation to be taken over by this one
					}
				   
				
					
	         // WEAPON- HOOK- or Build equip mode - depending on the number key pressed. 
		    if (Input.GetKeyDown (KeyCode.Alpha1)) {
				     ptrGlobalVarsScript.usingSword = true;
					 ptrGlobalVarsScript.usingPortalGun = false;
					 ptrGlobalVarsScript.usingBuild = false;
					 ptrGlobalVarsScript.usingHook = false;
			}
		    if (Input.GetKeyDown (KeyCode.Alpha2)) {
				     ptrGlobalVarsScript.usingSword = false;
					 ptrGlobalVarsScript.usingPortalGun = true;
					 ptrGlobalVarsScript.usingBuild = false;
					 ptrGlobalVarsScript.usingHook = false;
					
			}
			
			if (Input.GetKeyDown (KeyCode.Alpha3)) {
				     ptrGlobalVarsScript.usingSword = false;
					 ptrGlobalVarsScript.usingPortalGun = false;
					 ptrGlobalVarsScript.usingBuild = true;
					 ptrGlobalVarsScript.usingHook = false;
				
			}
			
			if (Input.GetKeyDown (KeyCode.Alpha4)) {
				     ptrGlobalVarsScript.usingSword = false;
					 ptrGlobalVarsScript.usingPortalGun = false;
					 ptrGlobalVarsScript.usingBuild = false;
					 ptrGlobalVarsScript.usingHook = true;
				
			}
	
				// LADDER CLIMB
				
				if (Input.GetKeyDown (KeyCode.E) && canClimb == true && onLadder == false) {
					onLadder = true;
					transform.parent = ladder.transform; // attach the player very carefuly to the ladder		
					transform.rotation = ladder.transform.rotation; //align player position to face the ladder
					// The hero is centred on the ladder aligner, 0.5 units back along world z,
					// keeping its current height.
					transform.position = new Vector3(ladder.transform.position.x, transform.position.y, ladder.transform.position.z - 0.5f); //align the player to center of the laddder before climbing starts
					moveDirection = Vector3.zero; // stop any downward momentum
				}
				
				// CLIMBING CONTROL UPWARD DOWNWARD
				if (Input.GetAxis("Vertical") > 0 && onLadder == true) {
						charContrl.Move(transform.up * speed * Time.deltaTime); // position controler to move up
						animation.CrossFade("climbingLadder");
					}
				if (Input.GetAxis("Vertical") < 0 && onLadder == true) {
						charContrl.Move(transform.up * -speed * Time.deltaTime);// position player to move down
						animation.CrossFade("climbingLadder");
						// Climbing down inside the bottom trigger releases the hero from the
						// ladder.
						if (canClimbOff == true) {
							canClimb = false;
							onLadder = false;
							ladder = null;
							transform.parent = null; //detach from the ladder transform
							
						}
					}
				if (Input.GetAxis("Vertical") == 0 && onLadder == true) {
						animation.CrossFade("idleLadder");
					}
					
				// Gravity is zeroed while on the ladder so the stored downward motion does not
				// pull the hero off the rungs; 5 is restored on leaving.
				if (onLadder == true) { //ignoring gravity when climbing so players Y positioon stays the same
					gravity = 0;
					}
				
				if (onLadder == false) { // restore gravity when not climbing
					gravity = 5;
				}
				
				
				//MOUNTING WALL
				if (Input.GetKeyDown (KeyCode.E) && currentWall) {
					transform.rotation = currentWall.transform.rotation;
					// Turning 180 degrees from the wall's rotation puts the hero's back to the
					// wall.
					transform.rotation *= Quaternion.Euler(0,180,0);
					atWall = true;
				}
				
				if (atWall) {
				// Any forward or backward input or a jump leaves the wall.
				if (Input.GetAxis("Vertical") != 0 || jumping ) {
					atWall = false;
					}
				}
				
				
				
				
				// FIGHTING CHECK
				if (animation.IsPlaying("slashOnHorse") || animation.IsPlaying("slash") || animation.IsPlaying("shot")) {
					fighting = true;
				} else {
					fighting = false;
				}
		
			
			//RAYCAST - used to detect forward blocking
			Vector3 forwardCheck = transform.forward;
			// Cast from 1.5 units above the feet, 1 unit ahead, to find boxes in front.
			Vector3 rayPos = new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z);
			Ray forwardRay = new Ray(rayPos, forwardCheck);
			
			if (Physics.Raycast(forwardRay, out hit, 1)) {
				if (hit.transform.gameObject.CompareTag("pickBox") && !carring) {
					pickBox = hit.collider.gameObject;
					boxCanBePicked = true;
				} else {
					boxCanBePicked = false;
				}
				
				if (hit.transform.gameObject.tag == "pushBox") {
					pushBox = hit.collider.attachedRigidbody;
					pushing = true;
				} else {
					pushing = false;
				}
			}
			
			//RAYCAST - used to detect the player standing on ground. This should be used to determine the importance of the players landing after falling
			Vector3 downCheck = transform.TransformDirection(-Vector3.up);
			// This short ground probe clears the timer on landings after at least 0.5 s, so only
			// falls still running when the 0.4 unit probe hits at 2.2 s or more deal damage.
			if (Physics.Raycast(transform.position, downCheck, out hit, 0.1f) && fallingTime >= 0.5f) {				
				fallingTime = 0;
			}
			
			if (Physics.Raycast(transform.position, downCheck, out hit, 0.4f) && fallingTime >= 2.2f) {				
				health -= fallDamage * Mathf.Round(fallingTime);
				if (health < 0) {
						health = 0;
					}
				if (health > 0) {
					objPlayer.SendMessage("Stun"); //hurting animation
					} else {
						objPlayer.SendMessage("PlayerDie"); //playerDeath
					}
				fallingTime = 0;
			}
			
			// RAY CHECK is nothing in the way then disable pushing animation
			if (!Physics.Raycast(forwardRay, out hit, 1)) {
			    pushBox = null;
				pushing = false;
			}

			
			// Portal Gun Mode Activate
			
			if (!ptrGlobalVarsScript.usingPortalGun) {
				portalGun.renderer.enabled = false;
			} else {
				portalGun.renderer.enabled = true;
			}
			
			// Build Mode Particle FX Activate
			
			if (!ptrGlobalVarsScript.usingBuild) {
				buildParticle.particleEmitter.emit = false;
			} else {
				buildParticle.particleEmitter.emit = true;
			}
			
			// Grapple gun equip display mode activation
			if (!ptrGlobalVarsScript.usingHook) {
				grappleGun.renderer.enabled = false;
			} else {
				grappleGun.renderer.enabled = true;
			}
			
			//Sword equip display mode activation
			if (!ptrGlobalVarsScript.usingSword) {
				sword.renderer.enabled = false;
			} else {
				sword.renderer.enabled = true;
			}
			
			// ragdoll dragging distance check
			if (currentRagdoll != null && !dragging){ 
				distToRagdoll = Vector3.Distance(currentRagdoll.transform.position, transform.position);
				// Past 3 units the ragdoll references are dropped and player/ragdoll layer
				// collisions are turned back on, undoing what entering its trigger set.
				if (distToRagdoll > 3) {
					Physics.IgnoreLayerCollision(8 ,12, false);
					CurrentRagdollHand = null;
					CurrentRagdollForearm = null;
					currentRagdoll = null;
				}
			}
			
			// extra animation for pushing the box
			if (!pushing) {
				// Push only overrides the torso while a push box is ahead; otherwise it is
				// switched to additive.
				animation["push"].blendMode = AnimationBlendMode.Additive;
			} else {
				animation["push"].blendMode = AnimationBlendMode.Blend;
				animation["push"].AddMixingTransform(torso);
				animation.Play("push");
			}
		}
	}
	//end Update 
	
	void OnControllerColliderHit(ControllerColliderHit hit) {
		//used for making the player push the boxes
		if (hit.gameObject.tag == "pushBox" && !jumping && !carring && !dragging) {
		  
		  if (hit.moveDirection.y < -0.3) {
				return;
		  }
		  
		  if (pushBox == null) {
				return;
		  }
		  
		  if (pushBox.isKinematic) {
				return;
		  }
		  
		  if (hit.moveDirection.y < -0.3) {
				return;
		  }
		   
		  // Only horizontal move direction is used so pushing never lifts or sinks the box.
		  pushDirection = new Vector3(hit.moveDirection.x, 0 , hit.moveDirection.z);    
			
		  if (!running) {
				pushBox.velocity = pushDirection * pushPower;
		  } else if (running) {
				pushBox.velocity = pushDirection * pushPowerRun;
		  }
		}
	}
	
	void OnTriggerEnter(Collider trigg){ 
		
		//These don't work when using ragdoll dragging
		if (!dragging) {
			
			//if player is near a horse then player can mount horse
			if (trigg.gameObject.tag == "horse" && ptrGlobalVarsScript.isMounted == false) { 
				canMount = true; //set canMount to true
				currentHorse = trigg.gameObject; //create referance to the current horse that can be mounted
			}
			
			//if player is near a ride gameobject then player can mount the ride and set we are riding
			if (trigg.gameObject.tag == "ride" && ptrGlobalVarsScript.isRiding == false) { 
				canRide = true; 
				currentRide = trigg.gameObject;
			}
			
			// if player is near a ragdoll then create references to it 
			if (trigg.gameObject.layer == 12) {
				Debug.Log("TRIGGERED RAGDOLL");
				currentRagdoll = trigg.gameObject; //referance to current derigidified ragdoll gameobject
				CurrentRagdollHand = currentRagdoll.transform.Find("Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand");
				CurrentRagdollForearm = currentRagdoll.transform.Find("Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm");
				// Layers 8 and 12 stop colliding so the player can walk onto the ragdoll to grab
				// it.
				Physics.IgnoreLayerCollision(8 ,12, true); //ignore the collision between players layer and ragdoll layer
			} 
		}
		
		//if player is near a ladder enable climbing possibilities
		if (trigg.gameObject.tag == "ladder") { 
			canClimb = true;
			ladder = trigg.transform.Find("ladderAligner");
		}
		
		//if player is near the ladder bottom part then enable ladder dismounting
		if (trigg.gameObject.tag == "ladderBottom") {
			canClimbOff = true;
		}
		
		//if player is near a wall then enable wall mount
		if(trigg.gameObject.name == "wall") {
			currentWall = trigg.gameObject;
		}
		
	}
			
	
	void OnTriggerExit(Collider trigg) {
		//if player leaves the ladder disable climbing possibilities
		if (trigg.gameObject.tag == "ladder") {
			canClimb = false;
			onLadder = false;
			ladder = null;
			transform.parent = null; //detach from the ladder transform
		}
			
		//if player leaves the ladder bottom part then disable ladder dismounting
		if (trigg.gameObject.tag == "ladderBottom") {
			canClimbOff = false;
		}
			
		//if player leaves the horse zone then player can no longer mount the horse
		if (trigg.gameObject.tag == "horse" && ptrGlobalVarsScript.isMounted == false && ptrGlobalVarsScript.isRiding == false) { 
			canMount = false;
			currentHorse = null;
		}
		
		//if the player exits the ride zone then the player can no longer mount this gameobject
		if (trigg.gameObject.tag == "ride" && ptrGlobalVarsScript.isMounted == false && ptrGlobalVarsScript.isRiding == false) { 
			canRide = false;
			currentRide = null;
		}
		
		//if wall then stop wall functins
		if(trigg.gameObject.name == "wall") {
			atWall = false;
			currentWall = null;
		}
	}
	
	// used to mount the buggy
	void MountBuggy () {
		if (currentRide != null) {
		ptrGlobalVarsScript.isRiding = true;
		// The controller is disabled before teleporting to the seat so it does not resolve the
		// move against colliders.
		charContrl.enabled = false; //needed to position the player correctly
		carSeat = currentRide.transform.Find("mountPoint");
		transform.position = carSeat.transform.position;
		transform.rotation = carSeat.transform.rotation;
		
		transform.parent = carSeat;
		ptrGlobalVarsScript.isRiding = true;
		}
		
	}
	
	// used to dismount the ride
	void DismountBuggy() {
		carDisMount = currentRide.transform.Find("dismountPoint");
		transform.position = carDisMount.transform.position;
		// Only the seat's yaw is kept so the hero stands upright after leaving a tilted buggy.
		Quaternion newRotation = Quaternion.Euler(0, carDisMount.transform.eulerAngles.y, 0);
		transform.rotation = newRotation;
				
		transform.parent = null;
		charContrl.enabled = true;
		currentRide = null;
	}
	
	// used to mount the horse
	void MountHorse() {
	{
		ptrGlobalVarsScript.isMounted = true; // set player ismounted = true
		// set the transforms for mounting and dismounting horse
		horsebackBone = currentHorse.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine"); // this is needed for the player to move with the horse while mounted
		onHorse = currentHorse.transform.Find("mountPoint");  // needed for reposition on mount
		// The hero is placed on the spine bone but turned like the mountPoint, and parented to the
		// bone to follow the horse's motion.
		transform.position = horsebackBone.transform.position; //needed to align the player to the horse; good when making changes form or bones of the horse
		transform.rotation = onHorse.transform.rotation; // align the rotation to the rotation of the horse
		transform.parent = horsebackBone; // this makes the player move with the horse
		}
	}
	
	//dismount the horse from the side
	void Dismount() {
		
		offHorse = currentHorse.transform.Find("dismountPoint"); // create referance to the dismount point where the player shall be placed after dimount
		transform.position = offHorse.transform.position; // dismount player to the dismount point side
		transform.rotation = offHorse.transform.rotation; // align player rotation to the angle of the dismount point
		transform.parent = null; // break connection with horse
		offHorse = null; //nullify the reference for next use
		horsebackBone = null; //nullify the reference for next use
		onHorse = null; //nullify the reference for next use
	}
	
	//Animation functions
	
	void PickAnimation() {
		animation["pick"].AddMixingTransform(torso);
		animation["pick"].blendMode = AnimationBlendMode.Blend;
		animation.Play("pick");
	}
	
	void ShotAnimation() {
		animation["shot"].AddMixingTransform(torso);
		animation["shot"].blendMode = AnimationBlendMode.Blend;
		animation.Play("shot");
	}
	
	void SlashAnimation() {
		animation["slash"].AddMixingTransform(torso);
		animation["slash"].blendMode = AnimationBlendMode.Blend;
		animation.Play("slash");
	}
	
	void HorseSlashAnimation() {
		animation["slashOnHorse"].AddMixingTransform(torso);
		animation["slashOnHorse"].blendMode = AnimationBlendMode.Blend;
		animation.Play("slashOnHorse");
	}
	
	// hurting animation after fall damage
	void Stun() {
		animation.Play("standUp");
	}
	
	// the player lies down for good; Update then ignores every control
	void PlayerDie() {
		ptrGlobalVarsScript.islying = true;
	}
	
	void lootSound() {
		audio.PlayOneShot(coinPickUp);
	}
	
	public void ManageHealth(float dmg) {
		health = health - dmg;
		animation.Play("hitted");
		// hitSound must hold at least one clip; the int Range excludes the upper bound.
		audio.clip = hitSound[Random.Range(0, hitSound.Length)];
		audio.Play();
		// Each hit knocks the hero one unit backward.
		charContrl.Move(transform.forward * -1);
		if (health <= 0) {
			health = 0;
			objPlayer.SendMessage("PlayerDie");
		}
	}
}
