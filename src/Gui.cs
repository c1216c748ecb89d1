/*
 * Serves several HUD elements, with inspector flags choosing what each instance shows. It bobs its
 * position by health, and swaps face, weapon and action textures from PlayerControl and
 * GlobalVars. It drives health and stamina bars through the material's _Cutoff and prints the
 * score. It also holds the stamina points, regenerates them, and copies them to GlobalVars.stamina
 * when acting as the stamina bar.
 */
using UnityEngine;

public class Gui : MonoBehaviour {
	
	public bool ThisIsHealth;
	public bool ThisIsStamina;
	public bool ThisIsFace;
	public bool ThisIsActionIco;
	public bool ThisIsScore;
	public bool CurWeapon;
		
	public Texture face;
	public Texture faceAngry;
	public Texture faceBearing;
	public Texture faceFear;
	public Texture faceSmile;
	public Texture faceDead;
	
	public Texture[] curWeaponIcon;
	public Texture curWeaponIconPg;    
    public Texture curWeaponIconSword; 
	public Texture curWeaponIconHarpoon;
    
	public Texture portalIco;       
    public Texture hookIco;         
    public Texture emptyIco;  
	
	private Vector3 curPosition;
	/// <summary>
	/// Scaling (1, p, 1) by this vector gives (0, 2p, 0), so the bob is vertical only, with twice
	/// the PingPong value.
	/// </summary>
	private Vector3 range = new Vector3(0,2,0);
	
	private GameObject 		objPlayer;
	private PlayerControl 	PlayerControlScript;
	private float 			wiggleSpeed = 1.0f;
	
	public float cutOffValue = 1;
	
	private GameObject 		GlobalVarsObj;
	private GlobalVars		ptrGlobalVarsScript;
	
	public float MaximumStaminaPoints = 100.0f;
	public float StaminaPoints = 100.0f;
	public float StaminaDamage = 10.0f;
	
	
	// Use this for initialization
	void Start () {
		
		curPosition = transform.position;
		objPlayer = GameObject.FindWithTag("Player");
		PlayerControlScript = (PlayerControl)objPlayer.GetComponent(typeof(PlayerControl));
		
		GlobalVarsObj = GameObject.Find("_GlobalVariables");
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars));
	}
	
	// Update is called once per frame
	void Update () {
		
		// wiggleSpeed is the PingPong length: at full health the element bobs 0 to 2 units over 2
		// seconds; below 50 it bobs 0 to 0.8 over 0.8 seconds. At 0 the third check overrides
		// both.
		if(ThisIsScore == false){
			if(PlayerControlScript.health >= 50){
				wiggleSpeed = 1.0f;
				transform.position = curPosition +
				Vector3.Scale(new Vector3(1,Mathf.PingPong(Time.time, wiggleSpeed),1),range);
			}
		
			if(PlayerControlScript.health < 50){
				wiggleSpeed = 0.4f;
				transform.position = curPosition +
				Vector3.Scale(new Vector3(1,Mathf.PingPong(Time.time, wiggleSpeed),1),range);
			}
		
			if(PlayerControlScript.health == 0){
				wiggleSpeed = 0.01f;
				transform.position = curPosition +
				Vector3.Scale(new Vector3(1,Mathf.PingPong(Time.time, wiggleSpeed),1),range);
			}
		}
		
		if(ThisIsFace){
			if(PlayerControlScript.health == 100){
				renderer.material.mainTexture = faceSmile;
			}
			if(PlayerControlScript.health >= 50 && PlayerControlScript.health < 100){
				renderer.material.mainTexture = faceAngry;
			}
			if(PlayerControlScript.health < 50){
				renderer.material.mainTexture = faceFear;
			}
			if(PlayerControlScript.health == 0){
				renderer.material.mainTexture = faceDead;
			}
		}
		if(ThisIsHealth){
			// Cutoff is the missing fraction of health: health 30 gives 0.7. Full health gives 0,
			// which is replaced by 0.01.
			float cutOffValueHP = PlayerControlScript.health / 100;
			cutOffValue = 1 - cutOffValueHP;
			if (cutOffValue == 0){
				cutOffValue = 0.01f;
			}
			renderer.material.SetFloat("_Cutoff", cutOffValue);
		}
		if(ThisIsStamina){
			if (PlayerControlScript.health > 0){
				// Same mapping for stamina: 40 of 100 points gives a cutoff of 0.6.
				float cutOffValueStamina = StaminaPoints / MaximumStaminaPoints;
				cutOffValue = 1 - cutOffValueStamina;
				if (cutOffValue == 0){
					cutOffValue = 0.01f;
				}
				renderer.material.SetFloat("_Cutoff", cutOffValue);
			}
			ptrGlobalVarsScript.stamina = StaminaPoints;
		}
		
		// Every instance regenerates 5 points per second whatever its role. Growth stops only once
		// the value reaches 99.9, so it can end slightly above that.
		if(StaminaPoints < 99.9f){
			StaminaPoints += Time.deltaTime * 5;
		}
		
		if(CurWeapon){
			if(ptrGlobalVarsScript.usingBuild){
				// blockId comes from the builder's 0..5 range, so curWeaponIcon needs six
				// textures.
				renderer.material.mainTexture = curWeaponIcon[ptrGlobalVarsScript.blockId];
			}
			// If several weapon flags are set, the last matching check wins.
			if(ptrGlobalVarsScript.usingPortalGun){
				renderer.material.mainTexture = curWeaponIconPg;
			}
			if(ptrGlobalVarsScript.usingSword){
				renderer.material.mainTexture = curWeaponIconSword;
			}
			if(ptrGlobalVarsScript.usingHook){
				renderer.material.mainTexture = curWeaponIconHarpoon;
			}
		}
		
		if(ThisIsActionIco){
			if(ptrGlobalVarsScript.canUseHook){
				renderer.material.mainTexture = hookIco;
			}
			// The portal icon outranks the hook icon. The empty icon shows only when neither tool
			// can be used.
			if(ptrGlobalVarsScript.canUsePortalGun){
				renderer.material.mainTexture = portalIco;
			}
			else if(!ptrGlobalVarsScript.canUsePortalGun && !ptrGlobalVarsScript.canUseHook){
				renderer.material.mainTexture = emptyIco;
			}
		}
		
	}
	
	/// <summary>
	/// Takes StaminaDamage off, floored at zero: 5 points minus 10 leaves 0.
	/// </summary>
	void DecreaseStamina(){
		StaminaPoints -= StaminaDamage;
		if(StaminaPoints < 0){
			StaminaPoints = 0;
		}
	}
	
	void OnGUI(){
		if(ThisIsScore){
			guiText.text = "SCORE:  $" + ptrGlobalVarsScript.score;
		}
	}
}
