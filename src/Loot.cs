/*
 * Pickup that spins in place and homes in on the object named "dude" once within 4 units. At under
 * 0.5 units it adds 10 to GlobalVars.score, sends lootSound to the player and destroys itself.
 */
using UnityEngine;

public class Loot : MonoBehaviour
{
	
	 
	 
	 float moveSpeed = 2;
	
	GameObject Player;
	
	GlobalVars ptrGlobalVarsScript;
	
	GameObject GlobalVarsObj;
	
	// Use this for initialization
	void Start ()
	{
		
		Player = GameObject.Find("dude");
		
		GlobalVarsObj = GameObject.Find("_GlobalVariables");
		
		ptrGlobalVarsScript = (GlobalVars)GlobalVarsObj.GetComponent(typeof(GlobalVars));
		
		transform.position = new Vector3(transform.position.x, transform.position.y + 1,transform.position.z);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		
		
		 transform.Rotate(0, 100 * Time.deltaTime, 0);
		
		
		float distance = Vector3.Distance(transform.position, Player.transform.position);
		
		if (distance < 4)
		{
			transform.LookAt(Player.transform);
			 // Speed grows as it nears: at distance 3 it moves 2 + (5 - 3) = 4 units per second.
			 transform.Translate (Vector3.forward * (moveSpeed + (5-distance)) * Time.deltaTime);
			// Keeps only yaw, so LookAt cannot tilt the pickup toward the player's height.
			transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
			
			
		}
		
		if (distance < 0.5f)
		{
			Destroy();
		}
		
	}
	
	void Destroy()
	{
		
		ptrGlobalVarsScript.score += 10;
		
		Player.SendMessage("lootSound");
		
		Destroy(this.gameObject);
		
		
		
	}
}
