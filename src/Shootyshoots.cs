/*
 * Fires bullets from arrow-key input. Each Update aims the emitter rotator by the arrows held and
 * fires one bullet that way if the cooldown flag is clear. Firing also starts a 0.2-second
 * coroutine that clears the flag. isShooting is reset every frame, so firing lasts only while a
 * supported arrow is held.
 */
using UnityEngine;
using System.Collections;

public class Shootyshoots : MonoBehaviour {
	public GameObject EmitterRotator;
	public GameObject BulletEmitter;
	public GameObject BulletPrefab;
	public float BulletSpeed;
	public Vector3 BulletDirection;

	bool isShooting;
	bool hasShot;

	// Update is called once per frame
	void Update () {

		// The up-diagonals are tested before single keys, left is checked before right, and down
		// alone neither aims nor fires.
		if (Input.GetKey (KeyCode.UpArrow) && Input.GetKey (KeyCode.RightArrow)) { // Up Right
		
			EmitterRotator.transform.rotation = Quaternion.Euler (0, 0, 45);
			// Rotating the x axis by the z angle gives the direction: 45 degrees yields about
			// (0.71, 0.71, 0).
			BulletDirection = EmitterRotator.transform.rotation * new Vector3 (1, 0, 0);
			isShooting = true;

		}else if (Input.GetKey (KeyCode.UpArrow) && Input.GetKey (KeyCode.LeftArrow)) { // Up Left

			EmitterRotator.transform.rotation = Quaternion.Euler (0, 0, 135);
			BulletDirection = EmitterRotator.transform.rotation * new Vector3 (1, 0, 0);
			isShooting = true;

		} else if (Input.GetKey (KeyCode.LeftArrow)) { // Left

			EmitterRotator.transform.rotation = Quaternion.Euler (0, 0, 180);
			BulletDirection = EmitterRotator.transform.rotation * new Vector3 (1, 0, 0);
			isShooting = true;

		} else if (Input.GetKey (KeyCode.UpArrow)) { // Up

			EmitterRotator.transform.rotation = Quaternion.Euler (0, 0, 90);
			BulletDirection = EmitterRotator.transform.rotation * new Vector3 (1, 0, 0);
			isShooting = true;

		} else if (Input.GetKey (KeyCode.RightArrow)) { // Right

			EmitterRotator.transform.rotation = Quaternion.Euler (0, 0, 0);
			BulletDirection = EmitterRotator.transform.rotation * new Vector3 (1, 0, 0);
			isShooting = true;

		}

		if (isShooting && !hasShot) {
			hasShot = true;

			GameObject bullet = Instantiate (BulletPrefab, BulletEmitter.transform.position, BulletEmitter.transform.rotation);
			Rigidbody bullet_rb = bullet.GetComponent<Rigidbody> ();
			bullet_rb.velocity = BulletDirection * BulletSpeed;

			// Each bullet is destroyed 2.5 seconds after it spawns unless something removes it
			// sooner.
			Destroy (bullet, 2.5f);

			StartCoroutine (TimeBetweenBullets ());
		}

		isShooting = false;
	}

	IEnumerator TimeBetweenBullets(){

		yield return new WaitForSeconds (0.2f);
		hasShot = false;

	}
}
