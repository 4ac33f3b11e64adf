/*
 * Starts the end path each time the player enters this trigger.
 */
using UnityEngine;

public class TriggeryTrigg2 : MonoBehaviour {

	public Level_2_Manager manager;

	void OnTriggerEnter(Collider other){

		if (other.gameObject.tag == "Player") {
			manager.TriggerEndPath ();
		}
	}
}
