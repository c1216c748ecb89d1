/*
 * Moves a platform up and down between y 0 and hight. It carries one object at a time by parenting
 * it to the elevatorAttacher child while that object stays in the trigger.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {
	
	private GameObject passanger;
	private Transform attacher;
	public int hight = 10;
	
	// Use this for initialization
	void Start () {
		attacher = transform.Find("elevatorAttacher");
	}
	
	// Update is called once per frame
	void Update () {
		// Height follows Mathf.PingPong: at time 12 with hight 10, y is 8.
		transform.position = new Vector3(transform.position.x, Mathf.PingPong(Time.time, hight), transform.position.z);
	}
	
	void OnTriggerStay(Collider other){
		if(other.gameObject.tag != "gun" && !passanger){
			passanger = other.gameObject;
			passanger.transform.parent = attacher.transform; 
		}
	}
	
	/// <summary>
	/// Any collider leaving the trigger releases the current passenger.
	/// </summary>
	void OnTriggerExit(Collider other){
		if(passanger){
			passanger.transform.parent = null; 
			passanger = null;
		}
	}
}
