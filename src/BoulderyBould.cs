using UnityEngine;

/// <summary>
/// Hangs without gravity until a Bullet hits it, then falls.
/// </summary>
public class BoulderyBould : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnCollisionEnter(Collision bullet){
		if(bullet.collider.gameObject.tag == "Bullet"){
			Rigidbody rb = gameObject.GetComponent<Rigidbody> ();
			rb.useGravity = true;
		}
	}
}
