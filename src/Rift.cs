using UnityEngine;

public class Rift : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// A Boulder falling in fills the rift: the boulder is removed and the fill sprite and walkable
	/// collider turn on.
	/// </summary>
	private void OnTriggerEnter(Collider boulder){
		if (boulder.gameObject.tag == "Boulder") {

			Destroy (boulder.gameObject);
            gameObject.GetComponentInChildren<SpriteRenderer>().enabled = true;
			// Index 1 is the second BoxCollider in the hierarchy order; the rift needs at least
			// two, or this throws.
			gameObject.GetComponentsInChildren<BoxCollider>()[1].enabled = true;
            
		}
	}
}
