using UnityEngine;

/// <summary>
/// Shared state read and written by the player, tools and HUD through the object named
/// _GlobalVariables.
/// </summary>
public class GlobalVars : MonoBehaviour {
	
	public bool isMounted;
	public bool isRiding;
	public bool isHooked;
	public bool islying;
	public bool horseInAir;
	
	public bool canUseHook;
	public bool canUsePortalGun;
	
	public int blockId;
	public bool usingPortalGun;
	public bool usingSword;
	public bool usingBuild;
	public bool usingHook;
	
	/// <summary>
	/// Shown by the score HUD element.
	/// </summary>
	public float score;
	
	public float stamina;
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
