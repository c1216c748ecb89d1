/*
 * Drives a horse's CharacterController from the keyboard only while GlobalVars reports it mounted
 * and not riding, and PlayerControl's current horse is this object. Start caches the shared
 * GlobalVars and PlayerControl components. Each Update then picks walk, run, back or rotate motion
 * and animation, simulates jumps with its own vertical speed, and publishes the airborne state
 * through GlobalVars.horseInAir.
 */
using UnityEngine;

public class HorseControl : MonoBehaviour
{
	
	public float speed = 2.0f;
	public float runSpeed = 8.0f;
	public float backSpeed = 1.0f;
	public float rotationSpeed = 100.0f;
	public float jumpForce = 7.0f;
	private float gravityFallDown;
	private float gravity = 9.0f;
	
	private CharacterController charContrl;
	
	private GlobalVars ptrGlobalVarsScript;
	private GameObject GlobalVarsObj;
	
	private GameObject objPlayer;
	
	private PlayerControl ptrPlayerControlScript;
	
	private bool running;
	private bool jumping;
	
	private bool rotating;
	
	
	// Use this for initialization
	void Start ()
	{
		charContrl = GetComponent<CharacterController>();
		
		GlobalVarsObj = GameObject.Find("_GlobalVariables");
		
		
		objPlayer = GameObject.FindWithTag("Player");
		
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars));
		ptrPlayerControlScript = (PlayerControl)objPlayer.GetComponent(typeof(PlayerControl));
		
		// Putting jump on layer 1 lets it play above the base-layer idle, walk and run clips that
		// Update cross-fades every frame.
		animation["jump"].layer = 1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		animation.CrossFade("idle");
	
		
		if(ptrGlobalVarsScript.isMounted == true && ptrPlayerControlScript.currentHorse == this.gameObject && ptrGlobalVarsScript.isRiding == false)
		{
			// Outside a jump, the horse sinks at a constant 5 units per second until the
			// controller reports ground.
			if(charContrl.isGrounded == false && jumping == false)
			{
				charContrl.Move(transform.up * -5.0f * Time.deltaTime);
				
			}
			
		
			if(Input.GetAxis("Vertical") == 0 || Input.GetAxis("Horizontal") == 0 || jumping == false)
			{
				
				animation.CrossFade("idle");
			}
			
			
			if(Input.GetAxis("Vertical") > 0 && running == false)
			{
				// Forward input moves along the negative of transform.forward, and reversing below
				// uses the positive direction.
				charContrl.Move(transform.forward * -speed * Time.deltaTime);
				animation["walk"].speed = 1.5f;
				animation.CrossFade("walk");
				
			
			}
			
			if(Input.GetAxis("Vertical") > 0 && running == true)
			{
				charContrl.Move(transform.forward * -runSpeed * Time.deltaTime);
				animation["run"].speed = 2.0f;
				animation.CrossFade("run");
				
			}
			
			if(Input.GetAxis("Vertical") < 0)
			{
				charContrl.Move(transform.forward * backSpeed * Time.deltaTime);
				// A negative clip speed plays the walk cycle backwards at half rate while
				// reversing.
				animation["walk"].speed = -0.5f;
				animation.CrossFade("walk");
				
			}
			
			if(Input.GetAxis("Horizontal") > 0)
			{
				
				transform.Rotate(0, Input.GetAxis("Horizontal") * rotationSpeed * Time.deltaTime, 0);
				
				
			if(Input.GetAxis("Vertical") == 0)
			{
				animation.CrossFade("rotate");
				}
				
				
				
			}
			if(Input.GetAxis("Horizontal") < 0)
			{
				
				transform.Rotate(0, Input.GetAxis("Horizontal") * rotationSpeed * Time.deltaTime, 0);
				
				
			if(Input.GetAxis("Vertical") == 0)
			{
				animation.CrossFade("rotate");
					}
				
				
				
				
			}
			
			
			if(Input.GetButtonDown("Jump") && jumping == false)
			{
				animation["jump"].speed = 0.9f;
				animation.CrossFade("jump");
	           	 // gravityFallDown acts as vertical speed: with jumpForce 7 and gravity 9 it rises
	           	 // for about 0.78 s (7/9) before turning negative and pulling the horse down.
	           	 gravityFallDown = jumpForce;
				
				jumping = true;
				
				ptrGlobalVarsScript.horseInAir = true;
				
				
				
			}
			
			if(jumping == true)
			{
				charContrl.Move(transform.up * gravityFallDown * Time.deltaTime);
				 
	           	 gravityFallDown -= gravity*Time.deltaTime;
				
				
			}
			
		
        // Landing ends the jump and clears the shared airborne flag.
        if(charContrl.isGrounded)
		{
			
            jumping = false;
			ptrGlobalVarsScript.horseInAir = false;
        }
			
			
        // Shift is only watched while mounted, so a press or release outside this block is missed
        // and running keeps its last value.
        if(Input.GetKeyDown(KeyCode.LeftShift))
		{
            running = true;       
        }
		
		    if(Input.GetKeyUp(KeyCode.LeftShift))
		{
            running = false;       
        }
			
			
			
	}
		
		

	}
}
