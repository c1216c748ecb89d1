using UnityEngine;

/// <summary>
/// The enemy's sword; FSM.Die sends TurnColliderOff so the dead enemy's blade stops colliding.
/// </summary>
public class Sword : MonoBehaviour {
	
	void TurnColliderOff() {
		collider.enabled = false;
	}
}
