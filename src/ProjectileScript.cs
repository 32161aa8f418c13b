using UnityEngine;

public class ProjectileScript : MonoBehaviour {
	
	public AudioClip FireSound;
	public AudioClip hitSound;
	
	void Update () {
	
	}
	
	public void playShootSound() {
		AudioSource.PlayClipAtPoint(FireSound, transform.position);
	}
	
	void OnTriggerEnter (Collider otherObject) {
		switch (otherObject.tag) {
			
		case "Enemy":
			
			// The enemy collider's parent must carry enemyFollow, or this throws.
			otherObject.transform.parent.GetComponent<enemyFollow>().onHit();
			AudioSource.PlayClipAtPoint(hitSound, transform.position);
			break;
			
			
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		// Clears the motion so a reused projectile does not carry its old velocity, spin and rotation
		// out of the pool.
		this.rigidbody.velocity = new Vector3(0,0,0);
		this.rigidbody.angularVelocity = new Vector3(0,0,0);
		this.rigidbody.rotation = Quaternion.identity;
		this.gameObject.SetActive(false); 
		Debug.Log(collision.collider.name);
	}
}
