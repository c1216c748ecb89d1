/*
 * Moves objects that enter this portal's trigger to the other portal, looked up by name at that
 * moment. Objects tagged "ride" or "gun" and kinematic rigidbodies are skipped; the rest take one
 * of two paths: rigidbodies lose their velocity, appear 2 units ahead of the other portal and get
 * a forward push, while other objects appear 1 unit ahead. On start the portal grows to full size
 * over 3 seconds.
 */
using UnityEngine;

public class PortalControls : MonoBehaviour {

	/// <summary>
	/// Overwritten on every trigger entry and read by both Process methods.
	/// </summary>
	GameObject ObjectToTeleport;
	GameObject PortalIn;
	GameObject PortalOut;

	// Use this for initialization
	void Start () {
		
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.4f,"y", 1.4f,"z", 1.5f,"time", 3,"delay",0));
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider collision){
		
		ObjectToTeleport = collision.gameObject;
		
		if (ObjectToTeleport.tag == "ride") {
			return;
		}
		
		if (ObjectToTeleport.tag != "gun") {
			
		  if(ObjectToTeleport.rigidbody == null) {
			 ProcessNonRigidBody();
			}
			
		  else if (!ObjectToTeleport.rigidbody.isKinematic) {
			ProcessRigidBody();  
			}
			
		else {
			return;
			}
		
		}
	}
	
			
			
	void ProcessRigidBody() {
			
				
		// A portal named "portalIn" sends to "portalOut" and the reverse; with any other name, or
		// no partner yet, nothing moves.
		if (this.name == "portalIn")
		
		{
			PortalOut = GameObject.Find("portalOut");
			
			if (PortalOut == null) {
				return;
			}
			// Zeroing velocity first leaves only the small push below as the exit motion.
			ObjectToTeleport.rigidbody.velocity = Vector3.zero;
			ObjectToTeleport.transform.rotation = PortalOut.transform.rotation;
			ObjectToTeleport.transform.position = PortalOut.transform.position;
			// Translate works in local space, so after copying the rotation this steps along the
			// exit portal's forward.
			ObjectToTeleport.transform.Translate(Vector3.forward * 2);
			ObjectToTeleport.rigidbody.AddForce(PortalOut.transform.forward * 4);
			
		}
		
		if (this.name == "portalOut")
		
		{
			PortalIn = GameObject.Find("portalIn");
			
			if (PortalIn == null) {
				return;
			}
			ObjectToTeleport.rigidbody.velocity = Vector3.zero;
			ObjectToTeleport.transform.rotation = PortalIn.transform.rotation;
			ObjectToTeleport.transform.position = PortalIn.transform.position;
			ObjectToTeleport.transform.Translate(Vector3.forward * 2);
			ObjectToTeleport.rigidbody.AddForce(PortalIn.transform.forward * 4);
			
		}
		
		
	}
	
	void ProcessNonRigidBody(){
		
				
		if (this.name == "portalIn")
		
		{
			PortalOut = GameObject.Find("portalOut");
			
			if (PortalOut == null) {
				return;
			}
			ObjectToTeleport.transform.rotation = PortalOut.transform.rotation;
			ObjectToTeleport.transform.position = PortalOut.transform.position;
			ObjectToTeleport.transform.Translate(Vector3.forward * 1);
			
		}
		
		if (this.name == "portalOut")
		
		{
			PortalIn = GameObject.Find("portalIn");
			
			if (PortalIn == null) {
				return;
			}
			ObjectToTeleport.transform.rotation = PortalIn.transform.rotation;
			ObjectToTeleport.transform.position = PortalIn.transform.position;
			ObjectToTeleport.transform.Translate(Vector3.forward * 1);

			
		}
		
		
	}
	
	
}
