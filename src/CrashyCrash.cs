using UnityEngine;

public class CrashyCrash : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// A Boulder hitting this barrier removes both the boulder and the barrier.
	/// </summary>
	private void OnCollisionEnter(Collision boulder){

		if (boulder.collider.gameObject.tag == "Boulder") {
		
			Destroy (boulder.collider.gameObject);
			Destroy (gameObject);

		}
	}
}
