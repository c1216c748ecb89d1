/*
 * Opens when E is pressed and the player is within 2 units, scattering loot only on the first
 * opening. It closes again once the player moves beyond 3 units.
 */
using UnityEngine;

public class Chest : MonoBehaviour {
	
	private bool chestOpened;
	private bool empty;
	
	private GameObject objPlayer;
	
	private int goldCount;
	
	public GameObject loot;
	
		
	// Use this for initialization
	void Start () {
		objPlayer = GameObject.FindWithTag("Player");
		animation.Play("idle");
		// ClampForever holds each clip's last frame, so the lid stays open or shut after the
		// animation ends.
		animation["close"].wrapMode = WrapMode.ClampForever;
		animation["openUp"].wrapMode = WrapMode.ClampForever;
	}
	
	// Update is called once per frame
	void Update () {
		float dist_objPlayer;
		
		dist_objPlayer = Vector3.Distance(transform.position, objPlayer.transform.position);
		
		if (Input.GetKeyDown(KeyCode.E) && chestOpened == false && dist_objPlayer <= 2){
			animation.CrossFade("openUp");
			chestOpened = true;
			if(empty == false){
				Spawning();
				empty = true;
			}
			
		}
		// The gap between the 2-unit open range and the 3-unit close range keeps a player standing
		// at the edge from reopening and reclosing the chest.
		if(dist_objPlayer > 3 && chestOpened){
			animation.CrossFade("close");
			chestOpened = false;
		}
		
	}
	
	void Spawning(){
		int i;	
		
		// The integer Random.Range excludes its upper bound, so 1 to 9 pieces spawn.
		goldCount = Random.Range(1, 10);
		
		for(i = 0; i < goldCount; i++){
			// Each piece lands at a random spot within 4 units horizontally, with its height
			// forced to the chest's y.
			Vector3 pos = transform.position + Random.insideUnitSphere * 4.0f;
			Instantiate (loot, new Vector3 (pos.x, transform.position.y, pos.z), Quaternion.identity);
		}
	}
}
