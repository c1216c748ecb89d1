/*
 * Picks the face texture each frame from PlayerControl flags. Later checks overwrite earlier ones,
 * so crouching beats fighting, which beats pushing or carrying, which beats the jump or smile
 * choice.
 */
using UnityEngine;

public class FaceExpressions : MonoBehaviour {
	
	public Texture face;
	public Texture faceAngry;
	public Texture faceBearing;
	public Texture faceFear;
	public Texture faceSmile;
	public Texture faceDead;
	
	private GameObject 		objPlayer;
	private PlayerControl 	PlayerControlScript;
		
	// Use this for initialization
	void Start () {
		objPlayer = GameObject.FindWithTag("Player");
		PlayerControlScript = (PlayerControl)objPlayer.GetComponent(typeof(PlayerControl));
	}
	
	// Update is called once per frame
	void Update () {
		if(PlayerControlScript.jumping){
			renderer.material.mainTexture = faceFear;
		}
		else {
			renderer.material.mainTexture = faceSmile;
		}
		// E.g. jumping while fighting ends on the angry face.
		if(PlayerControlScript.pushing || PlayerControlScript.carring){
			renderer.material.mainTexture = faceBearing;
		}
		if(PlayerControlScript.fighting){
			renderer.material.mainTexture = faceAngry;
		}
		if(PlayerControlScript.crouching){
			renderer.material.mainTexture = face;
		}
	}
}
