/*
 * Grapple that works while hook mode is on. It casts a 19-unit ray forward from one unit above
 * this object and flags GlobalVars.canUseHook when a pushBox is ahead. On Fire2 it spawns a hook
 * on the box and pulls the box toward this object until it is within 3 units or the button is
 * released. It draws a line from grappleGun to the hook meanwhile.
 */
using UnityEngine;

public class Harpoon : MonoBehaviour {
	
	public RaycastHit hit;
	public Ray ray;
	
	private LineRenderer lr;
	public GameObject objectToGrap;
	public GameObject hookPref;
	private GameObject grappleGun;
	
	////////////////////////////////////////
	
	private GlobalVars	ptrGlobalVarsScript;
	private GameObject	GlobalVarsObj;
	
	private GameObject curHook;
	
	////////////////////////////////////////

	public bool hookSpawned = false;
	public Vector3 curPosition;
	private Vector3 rayStart;
	
	/// <summary>
	/// Pull speed in units per second.
	/// </summary>
	private float speed = 5.0f;
	
	private Vector3 lrStart;
	private Vector3 lrEnd;
	
	public Color startColor;
	public Color endColor;
	
	// Use this for initialization
	void Start () {
		grappleGun = GameObject.Find("grappleGun");
	
		lr = gameObject.GetComponent<LineRenderer>();
		
		GlobalVarsObj = GameObject.Find("_GlobalVariables");
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars));
		
		lr.SetPosition(0, lrStart);
		lr.SetPosition(1, lrStart);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(ptrGlobalVarsScript.usingHook){
			rayStart = new Vector3(transform.position.x, transform.position.y+1, transform.position.z);
		
			Vector3 forward = transform.forward;
			ray = new Ray(rayStart, forward);
		
			if(hookSpawned == false){
				// The ready icon shows only while no hook is out and a push box is ahead.
				if(Physics.Raycast(ray, out hit, 19)){
					if(hit.transform.gameObject.tag == "pushBox"){
						ptrGlobalVarsScript.canUseHook = true;
					}
					else {
						ptrGlobalVarsScript.canUseHook = false;
					}
				}
				else {
					ptrGlobalVarsScript.canUseHook = false;
				}
			}
		
			if(Input.GetButtonDown("Fire2")){
				if(Physics.Raycast(ray, out hit, 19)){
					if(hit.transform.gameObject.tag == "pushBox"){
						objectToGrap = hit.collider.gameObject;
						curPosition = hit.point;
						// Only one hook exists at a time; a second press updates objectToGrap and
						// curPosition but spawns nothing.
						if(hookSpawned == false){
							Vector3 pos = objectToGrap.transform.position - transform.position;
				
							Instantiate (hookPref, curPosition, Quaternion.LookRotation(pos));
							// The clone is found by the "(Clone)" suffix Unity adds to
							// instantiated names, then parented to the box so it moves with it.
							curHook = GameObject.Find("hook(Clone)");
							curHook.transform.parent = objectToGrap.transform;
				
							hookSpawned = true;
						}
					}
				}
			}
		
			if (objectToGrap != null){
				float dist = Vector3.Distance(transform.position,objectToGrap.transform.position);
				// LookAt points the box at this object, so a local forward Translate pulls it
				// closer (speed 5 at 60 fps is about 0.083 units per frame). Its rotation is then
				// reset to this object's yaw.
				if(dist <= 19){
					ptrGlobalVarsScript.isHooked = true;
					objectToGrap.transform.LookAt(transform.position);
					objectToGrap.transform.Translate(Vector3.forward*speed*Time.deltaTime);
					objectToGrap.transform.rotation = Quaternion.Euler(new Vector3(0,transform.eulerAngles.y,0));
				}
				// Reaching 3 units or releasing Fire2 drops the box, removes the hook and clears
				// isHooked.
				if(dist <= 3 || Input.GetButtonUp("Fire2")){
					objectToGrap = null;
					Destroy(curHook);
					hookSpawned = false;
					ptrGlobalVarsScript.isHooked = false;
				
				}
			}
		
			if(curHook != null){
				lr.SetColors(startColor, endColor);
			
				lrStart = grappleGun.transform.position;
				lrEnd = curHook.transform.position;
			
				lr.SetPosition(0, lrStart);
				lr.SetPosition(1, lrEnd);
			} else {
				// Setting both ends to the same point hides the line; lrStart holds the last gun
				// position, or zero before any hook.
				lr.SetPosition(0, lrStart);
				lr.SetPosition(1, lrStart);
			}
		}
	}	
}
