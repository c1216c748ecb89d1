/*
 * Places and removes grid-aligned blocks with the mouse while the shared GlobalVars object has
 * build mode on. It also writes the selected block index back to GlobalVars.blockId, where the HUD
 * reads it to pick an icon.
 */
using UnityEngine;

public class Builder : MonoBehaviour {
	
	public GameObject[]	block;
	/// <summary>
	/// Index into block that the scroll wheel keeps within 0..5, so block needs at least six
	/// entries.
	/// </summary>
	public int blockNumber = 0;
	private Vector3 blockPosition;
	
	///////////////////////////////////////////////////////
	
	private GlobalVars	ptrGlobalVarsScript;
	private GameObject	GlobalVarsObj;
	
	///////////////////////////////////////////////////////
	
	// Use this for initialization
	void Start () {
		GlobalVarsObj = GameObject.Find("_GlobalVariables");
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars));
	}
	
	///////////////////////////////////////////////////////
	
	// Update is called once per frame
	void Update () {
		if(ptrGlobalVarsScript.usingBuild){
			if (Input.GetMouseButtonDown(0)){
				RaycastHit hit;
			    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit, 20)){
					// Shifting the hit point half a unit along the surface normal moves it into
					// the empty cell in front of the face before rounding; e.g. a hit at (2.5,
					// 1.3, 0.7) with normal (1, 0, 0) becomes (3.0, 1.3, 0.7) and rounds to (3, 1,
					// 1).
					blockPosition = hit.point + Vector3.Scale(hit.normal,new Vector3(0.5f,0.5f,0.5f));
					blockPosition.x = Mathf.Round(blockPosition.x);
					blockPosition.y = Mathf.Round(blockPosition.y);
					blockPosition.z = Mathf.Round(blockPosition.z);
					// Blocks can be stacked on placed blocks or on terrain, but the right button
					// below removes only placed blocks.
					if (hit.transform.gameObject.tag == "buildBlock" || hit.transform.gameObject.tag == "terrain"){
						Instantiate(block[blockNumber],blockPosition,Quaternion.LookRotation(-hit.normal));
					}
				}
			}
			
			if (Input.GetMouseButtonDown(1)){
				RaycastHit hit;
			    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit, 20)){
					if (hit.transform.gameObject.tag == "buildBlock"){
						Destroy(hit.collider.gameObject);
					}
				}
			}
			
			// Scrolling steps the index up or down one step and wraps at the ends, so 5 goes to 0
			// and 0 goes to 5.
			if (Input.GetAxis("Mouse ScrollWheel") > 0){
				blockNumber++;
				if(blockNumber > 5){
					blockNumber = 0;
				}
			}
			if (Input.GetAxis("Mouse ScrollWheel") < 0){
				blockNumber--;
				if(blockNumber < 0){
					blockNumber = 5;
				}
			}
			
			ptrGlobalVarsScript.blockId = blockNumber;
		}
	}
}
