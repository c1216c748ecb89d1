/*
 * Runs an enemy through idle, patrol, search, attack and flee states using a coroutine that calls
 * one state method per frame until death. Each state sets target and speed and calls Moving, and
 * Update maps speed to walk, run or idle animations. ManageHealth lowers health: at 25 or below
 * the enemy flees once, and Die turns the rig into a ragdoll when health reaches 0 or a fast
 * pickBox hits it.
 */
using UnityEngine; 
using System.Collections; 

public class FSM : MonoBehaviour { 
    
	////////////////////////////////////////////////////////
	
	private enum State { Idle, Search, Patrol, Attack, Flee }
	
	////////////////////////////////////////////////////////
	
	public AudioClip[] hitSound;
	
	/// <summary>
	/// Ragdoll colliders stay disabled until Die turns them on.
	/// </summary>
	public Collider[] ragDallColliders;
    /// <summary>
    /// Start fills this with every child Rigidbody, and they stay kinematic until Die.
    /// </summary>
    public Component[] rigidBodies;	
	
    public float health;
	public Transform idlePoint;
	public Transform[] waypoint;
	
	public float gravity = 10.0f;
	private bool alive = true;
	
    private float speed = 6.0f;
	/// <summary>
	/// Counts Search retargets. It starts at 1, so the first search ends after five retargets;
	/// after a reset to 0 the next search takes six.
	/// </summary>
	private float timer = 1.0f;
	private int currentWaypoint = 0;
	/// <summary>
	/// Countdown shared by Idle and Flee, restored from idleTimeReset each time it runs out.
	/// </summary>
	private float idlingTime = 3.0f;
	private float idleTimeReset = 3.0f;
	private float attackTime = 1.0f;
    private float attackTimeReset = 1.0f;
	private bool idling = false;
	private bool fleeing = false;
	/// <summary>
	/// Time of the last Search retarget, used to space retargets 5 seconds apart.
	/// </summary>
	private float timeCheck = 0.0f;
	
	private State state;
	
	private CharacterController charContrl;
	private GameObject Player; 
	private GameObject closestHidePoint;
	private GameObject[] hidePoints;
	
	private Transform sword;
	private Collider ragDollTrigger;
	
	private Vector3 target;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 lookDirection = Vector3.zero;
	private Vector3 distanceToTarget = Vector3.zero;
	
	//////////////////////////////////////////////////////// 
    
	// Use this for initialization 
	void Start () {
		
		timeCheck = Time.time;
		
		charContrl = GetComponent("CharacterController") as CharacterController; 
        Player = GameObject.Find("dude");
		sword = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/swordWooden");
		
		ragDollTrigger = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine").collider;
		
        health = 100.0f;
		
		rigidBodies = this.GetComponentsInChildren<Rigidbody>(); 
		
		state = State.Idle;	
		
		// StartCoroutine runs FSMach up to its first yield at once, so one Idle step happens
		// before the ragdoll parts below are disabled.
		StartCoroutine("FSMach"); 
		
		foreach (Rigidbody rigidbody in rigidBodies) {
			rigidbody.isKinematic = true;
		}
		foreach (Collider collider in ragDallColliders) {
			collider.enabled = false;
		}
		
		ragDollTrigger.enabled = false;
		
		animation["slash"].wrapMode = WrapMode.Once;
		animation["hitted"].wrapMode = WrapMode.Once;
		// Slash plays on layer 1 so it overrides the walk, run and idle crossfades on layer 0,
		// while hitted blends with them on layer 0.
		animation["slash"].layer = 1;
		animation["hitted"].layer = 0;
		animation["hitted"].blendMode = AnimationBlendMode.Blend;
	}
	
	//////////////////////////////////////////////////////// 
	
	IEnumerator FSMach(){ 
		// Die clears alive, which ends this loop and stops all state logic.
		while(alive){ 
			switch(state){ 
				case State.Patrol: Patrol(); 
				break; 
				case State.Attack: Attack(); 
				break;
				case State.Search: Search(); 
				break;
				case State.Flee: Flee();
				break;
				case State.Idle: Idle();
				break;
			} 
			// Yielding null resumes the loop on the next frame.
			yield return null; 
		} 
	} 
	
	//////////////////////////////////////////////////////// 
	
	void Search(){
		speed = 2.0f;
		
		Moving();
		
		if((Player.transform.position - transform.position).magnitude < 10){
			state = State.Attack;
		}
		
		// Every 5 seconds a new target is picked within 15 units of the player, keeping the
		// previous target's height.
		if(Time.time - timeCheck > 5){
			Vector3 pos = Player.transform.position + Random.insideUnitSphere * 15.0f;
			target = new Vector3(pos.x, target.y, pos.z);
			
			timeCheck = Time.time;
			timer++;
		}
		if(timer > 5){
			state = State.Patrol;
			timer = 0;
		}
	}
	
	////////////////////////////////////////////////////////
    
	void Attack () {
		
		target = Player.transform.position;
		
		Moving();
		
		// In melee range, or while the hit reaction plays, the enemy stops and slashes once per
		// attackTimeReset seconds. Clamping makes the equality test fire: 0.02 left minus a 0.033
		// frame gives -0.013, which becomes 0, so the slash plays and the timer resets to 1 in the
		// same frame.
		if((Player.transform.position - transform.position).magnitude < 2 || animation.IsPlaying("hitted")){
			speed = 0;
			
			if (attackTime > 0){
      			attackTime -= Time.deltaTime;
			}
			if (attackTime < 0){
	  			attackTime = 0;
			}
			if(attackTime == 0){
				attackTime = attackTimeReset;
				animation.CrossFade("slash");
			}
			
		}
		else {
			speed = 3;
		}
		
		if((Player.transform.position - transform.position).magnitude > 15){
			state = State.Search;	
		}
		
		// Flee sets fleeing, and nothing shown clears it, so Attack switches to Flee at most once.
		if(health <= 25 && fleeing == false){
			state = State.Flee;
		}
		
    } 
	
	//////////////////////////////////////////////////////// 
	
	void Patrol() {
		
		speed = 1.0f;

		// Past the last waypoint the index wraps to 0, which costs one frame without movement.
		if(currentWaypoint < waypoint.Length){
			target = waypoint[currentWaypoint].position;
			Moving();
		
			distanceToTarget = Player.transform.position - transform.position;
			// moveDirection is reused here as the offset to the waypoint; Moving overwrites it on
			// every call.
			moveDirection = target - transform.position;
		
			// The player triggers Attack only on frames when the enemy is not at a waypoint.
			if(moveDirection.magnitude < 1){
				currentWaypoint++;
			}
			else {
				if(distanceToTarget.magnitude < 10){
					state = State.Attack;
				}
			}
		}
		else {
			currentWaypoint = 0;
		}
    } 
	
	//////////////////////////////////////////////////////// 
	
	void Flee (){
		// The closest hideout is recomputed every frame, so the chosen cover can change mid-run.
		FindClosestCover();
		
		if(hidePoints == null || hidePoints.Length == 0){
			state = State.Attack;
			fleeing = true;
		}
		else {
			target = closestHidePoint.transform.position;
			speed = 3.0f;
			Moving();
		
			distanceToTarget = target - transform.position;
			// Reaching cover sets idling, which stops Moving, and the enemy then turns toward the
			// player.
			if(distanceToTarget.magnitude < 0.1f){
				idling = true;
				speed = 0;
				fleeing = true;
				Quaternion newRotation = Quaternion.LookRotation(Player.transform.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * 5);
			}
			if(idling){
				if (idlingTime > 0){
	      			idlingTime -= Time.deltaTime;
				}
				// At cover, a player within 2 units restarts the attack; otherwise the enemy
				// returns to Patrol when idlingTime runs out.
				if((Player.transform.position - transform.position).magnitude < 2){
					speed = 2.0f;
					idling = false;
					state = State.Attack;
				}
				if (idlingTime < 0){
		  			idlingTime = 0;
				}
				if(idlingTime == 0){
					idling = false;
					state = State.Patrol;
					idlingTime = idleTimeReset;
					speed = 2.0f;
				}
			}
		}
	} 
	
	//////////////////////////////////////////////////////// 
	
	void Idle(){
		speed = 2.0f;
		
		// Moving runs before target is set, so this frame steers toward the previous target.
		Moving();
		
		target = idlePoint.position;
		
		distanceToTarget = target - transform.position;
		if(distanceToTarget.magnitude < 0.1f){
			idling = true;
			speed = 0;
		}
		
		if(idling){
			if (idlingTime > 0){
      			idlingTime -= Time.deltaTime;
			}
			if((Player.transform.position - transform.position).magnitude < 10){
				speed = 2.0f;
				idling = false;
				state = State.Attack;
			}
			if (idlingTime < 0){
	  			idlingTime = 0;
			}
			if(idlingTime == 0){
				idling = false;
				state = State.Patrol;
				idlingTime = idleTimeReset;
				speed = 2.0f;
			}
		}
		
		// This check also fires while the enemy is still walking to idlePoint, so a player within
		// 10 units starts an attack from anywhere.
		if((Player.transform.position - transform.position).magnitude < 10){
				state = State.Attack;
			}
	}
	
	//////////////////////////////////////////////////////// 
	
	void Moving(){
		if(idling == false){
			// Moves along the facing direction with a downward pull. Gravity 10 at a 0.02 s frame
			// subtracts 2 from y, and the vector is then scaled by speed and deltaTime, so speed 0
			// moves nothing.
			moveDirection = transform.TransformDirection(Vector3.forward);
			moveDirection.y -= gravity * Time.deltaTime * 10;
			charContrl.Move(moveDirection * speed * Time.deltaTime);
			
			lookDirection = target - transform.position;
			// Zeroing y keeps the turn to yaw only.
			lookDirection.y = 0;
			Quaternion newRotation = Quaternion.LookRotation(lookDirection);
			transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * 3);
		}
	}
	
	////////////////////////////////////////////////////////
	
	void OnControllerColliderHit (ControllerColliderHit hit) {
		if(hit.gameObject.tag == "pickBox"){
			// Only a pickBox moving faster than 3 units per second at contact kills the enemy.
			if(hit.rigidbody.velocity.magnitude > 3){
				Die();
			}
		}
	}
	
	////////////////////////////////////////////////////////
	
	void Update() {
		
		// After Die disables the Animation component, Update returns early, so the animation
		// switch and the health check run only while alive.
		if(GetComponent<Animation>().enabled){
			// Only speeds 0, 2 and 3 change clips, so Patrol's speed of 1 keeps whatever clip was
			// last set.
			if(speed == 2){
				animation.CrossFade("walk");
			}
			if(speed == 3){
				animation.CrossFade("run");
			}
			if(speed == 0){
				animation.CrossFade("idle");
			}
		
			
		} else {
			return;
		}
		
		if(health <= 0){
			Die();
		}
	}
	
	////////////////////////////////////////////////////////
	
	public void ManageHealth(float dmg){
        // Hits after death are ignored. Each hit pushes the enemy one unit backward through the
        // controller.
        if(alive){
			health -= dmg;
			animation.Play("hitted");
			// The integer Random.Range excludes hitSound.Length, so any clip in the array can
			// play.
			audio.clip = hitSound[Random.Range(0, hitSound.Length)];
			audio.Play();
			charContrl.Move(transform.forward*-1);
		}
    }
	
	////////////////////////////////////////////////////////
	
	public void Die(){
		// With animation off and the bodies made non-kinematic below, physics moves the bones.
		GetComponent<Animation>().enabled = false;
		
		foreach (Collider collider in ragDallColliders) {
			collider.enabled = true;
		}
		
		charContrl.enabled = false;
		
		foreach (Rigidbody rigidbody in rigidBodies) {
			rigidbody.isKinematic = false;
		}
		
		gameObject.layer = 12;
		// GetComponentsInChildren includes this object's own Transform as well.
		Transform[] children = GetComponentsInChildren<Transform>();
		foreach(Transform child in children){
			child.gameObject.layer = 12;
		}
		
		alive = false;
		
		ragDollTrigger.enabled = true;
		
		sword.SendMessage("TurnColliderOff");
		
	}
	
	////////////////////////////////////////////////////////
	
	public void FindClosestCover(){
		// Linear scan for the nearest hideout. If none exist, closestHidePoint keeps its old value
		// and Flee falls back to Attack.
		hidePoints = GameObject.FindGameObjectsWithTag("hideout");
		float distance = float.MaxValue;
		
		for(int i = 0; i < hidePoints.Length; i++){
			float curDistance = (hidePoints[i].transform.position - transform.position).magnitude;
			if(curDistance < distance){
				distance = curDistance;
				closestHidePoint = hidePoints[i];
			}
		}
					
	}
}
