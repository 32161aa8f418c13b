/*
 * Drives an enemy that starts chasing the player once within attackDistance and switches between
 * running and attacking around stopDistance. Update calls FollowPlayer every frame, which sets
 * Animator bools, steers the NavMeshAgent and starts a sound coroutine. The shared playingSound
 * flag makes those repeated starts return at once while a sound loop is active. onHit counts down
 * hitpoints, spawning deathAnimation and destroying the object at zero, and otherwise plays a
 * short hit reaction.
 */
using UnityEngine;
using System.Collections;

public class enemyFollow : MonoBehaviour {

	public Transform player;
	public Animator anim;
	public AudioClip attack;
	/// <summary>
	/// Shared by both sound coroutines so only one loop plays at a time; each loop clears it when
	/// its Animator condition ends.
	/// </summary>
	private bool playingSound = false;
	public GameObject deathAnimation;

	public AudioSource soundSource;

	/// <summary>
	/// Once set it is never cleared, so the enemy keeps chasing even after the player moves back
	/// beyond attackDistance.
	/// </summary>
	private bool followPlayer = false;

	public AudioClip[] walkingLeft = new AudioClip[8] ;

	public AudioClip[] walkingRight = new AudioClip[8];

	public float stopDistance = 3.5f;

	public float attackDistance = 25f;

	/// <summary>
	/// Starting at 2, the first onHit runs the reaction and the second destroys the enemy.
	/// </summary>
	private int hitpoints = 2;

	public void onHit() {
	    hitpoints--;
		if (hitpoints <= 0) {
			Instantiate (deathAnimation, transform.position, Quaternion.identity);
			Destroy (this.gameObject);
		} else {
			StartCoroutine (reactionHit (1));
		}
	}

	private IEnumerator reactionHit(float waitTime) {
		if ((transform.position - player.position).magnitude > stopDistance) {
			anim.SetBool("ReactionRun", true);
			// Holds a running enemy in place for waitTime, after which the speed is set to a fixed
			// 3.5.
			gameObject.GetComponent<UnityEngine.NavMeshAgent>().speed = 0;
			yield return new WaitForSeconds(waitTime);
			gameObject.GetComponent<UnityEngine.NavMeshAgent>().speed = 3.5f;
			anim.SetBool("ReactionRun", false);
		} else if ((transform.position - player.position).magnitude <= stopDistance) {
			anim.SetBool ("ReactionAttack", true);
			yield return new WaitForSeconds (waitTime);
			anim.SetBool ("ReactionAttack", false);
		}

	}


	// Update is called once per frame
	void Update () {
	
		FollowPlayer();

	}

	void FollowPlayer() {
		if ((transform.position - player.position).magnitude < attackDistance) {
			gameObject.GetComponent<UnityEngine.NavMeshAgent>().enabled = true;
			followPlayer = true;
		}

		if (followPlayer) {
			if ((transform.position - player.position).magnitude > stopDistance) {
				anim.SetBool("Run", true);
				anim.SetBool ("Attack", false);
				StartCoroutine (playWalkingSound());
				gameObject.GetComponent<UnityEngine.NavMeshAgent>().destination = player.position;
			} else if ((transform.position - player.position).magnitude <= stopDistance) {
				anim.SetBool ("Attack", true);
				StartCoroutine (playAttackSound ());
			}
		}
	}

	IEnumerator playWalkingSound() {
		if (!playingSound) {
			playingSound = true;
			// Each pass plays a random left clip, then a random right clip, waiting for each
			// clip's length; the loop ends once Attack turns true.
			while (anim.GetBool ("Run") && !anim.GetBool("Attack")) {
				AudioClip whichLeft = walkingLeft [Random.Range (0, walkingLeft.Length)];
				AudioClip whichRight = walkingRight [Random.Range (0, walkingRight.Length)];

				soundSource.clip = whichLeft;
				soundSource.Play();
				Debug.Log ("Playing Left");
				yield return new WaitForSeconds(whichLeft.length);
				soundSource.clip = whichRight;
				soundSource.Play();
				Debug.Log ("Playing Right");
				yield return new WaitForSeconds(whichRight.length);
			}
			playingSound = false;
		}

		yield return null;
	}

	IEnumerator playAttackSound() {
		if (!playingSound) {
			playingSound = true;
			while (anim.GetBool ("Attack")) {
				soundSource.clip = attack;
				soundSource.Play ();
				Debug.Log ("Playing Attack");
				yield return new WaitForSeconds (attack.length);
			}
			playingSound = false;
		}

		yield return null;
	}
}
