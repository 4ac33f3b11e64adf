/*
 * On player entry, disables its own BoxCollider and then starts level one's water path.
 */
using UnityEngine;

public class TriggeryTrigg : MonoBehaviour {

	public Lvl1_manager manager;

	void OnTriggerEnter(Collider other){

		if (other.gameObject.tag == "Player") {
			gameObject.GetComponent<BoxCollider> ().enabled = false;
			manager.TriggerWaterPath ();
		}
	}
}
