/*
 * Keeps a fixed pool of twenty projectile copies, created inactive in Start, and fires by
 * reactivating the first inactive one at shotPos with forward force and a random spin. Shots are
 * limited to one per second. If all twenty are active, nothing fires, but the cooldown still
 * restarts.
 */
using UnityEngine;

public class FireObject : MonoBehaviour {
	
	public GameObject projectile;
	public Transform shotPos;
	public float shotForce = 200.0f;
	public float moveSpeed = 5.0f;
	public float torqueAmount = 50.0f;
	private float lastHit;
	
	private GameObject[] projectilePool = new GameObject[20];

	void Start () {
		for (int i=0; i < projectilePool.Length; i++) {
			projectilePool[i] = Instantiate (projectile) as GameObject;
			projectilePool [i].SetActive (false);
		}

	}
	
	public void fireObject() {
		// lastHit starts at 0, so no shot can fire until at least one second of game time has
		// passed.
		if (Time.time - lastHit >= 1.0f) {
			lastHit = Time.time;
			foreach (GameObject obj in projectilePool) {
				if (!obj.activeSelf) {
					obj.SetActive(true);
					obj.transform.position = shotPos.position;
					obj.transform.rotation = shotPos.rotation;
					obj.GetComponent<ProjectileScript>().playShootSound();
					Rigidbody aRigidBody = obj.GetComponent<Rigidbody>();
					aRigidBody.AddForce(shotPos.forward * shotForce);
					AddRandomTorque(aRigidBody);
					break;
				}
			}
		}
	}
	
	void AddRandomTorque(Rigidbody aRigidbody) {
		// A single random value scales both torques, so with torqueAmount 50 a roll of -0.5 gives
		// -25 about this shooter's up and right axes.
		float rndVal = Random.Range(-1.0f, 1.0f);
		aRigidbody.AddTorque (transform.up * torqueAmount * rndVal);
		aRigidbody.AddTorque (transform.right * torqueAmount * rndVal);
	}
}
