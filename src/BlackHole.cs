/*
 * Traps bullets and swallows them. The hole starts hidden with its collider off and appears after
 * 1.3 s. After that, each bullet that enters its trigger becomes a frozen child of the hole. The
 * hole spins every physics step, carrying its trapped bullets around while they drift toward its
 * centre. A bullet near the centre is destroyed and removed from the launcher's count of bullets
 * in flight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlackHole : BaseAntiBosts {

	[SerializeField] private SpriteRenderer sRenderer;
	List<Transform> bullets;

	/// <summary>
	/// Runs parallel to bullets, with one stored velocity per trapped bullet, so both lists must be
	/// added to and removed from at the same indices.
	/// </summary>
	List<Vector3> velosityBullet;
	void Start () {
		bullets = new List<Transform>();
		velosityBullet = new List<Vector3>();
		sRenderer.enabled = false;
		this.collider2D.enabled = false;
		StartCoroutine(EnebledAntibost());
	}

	IEnumerator EnebledAntibost(){
		yield return new WaitForSeconds(1.3f);
		sRenderer.enabled = true;
		this.collider2D.enabled = true;
		this.appearedEffect.SetActive(false);
	}


	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("bullet")) {
			// Parenting plus a kinematic body lets the bullet follow the hole's rotation instead
			// of its own physics. Disabling its collider stops further contacts.
			velosityBullet.Add(other.rigidbody2D.velocity);
			other.transform.parent = this.transform;
			other.rigidbody2D.isKinematic = true;
			other.enabled = false;
			bullets.Add(other.transform);
		}
	}

	void FixedUpdate(){
		// Turns 1 degree clockwise per physics step, which swirls the child bullets around the
		// centre.
		this.transform.Rotate(0,0,-1);
		if (bullets.Count > 0) {
			
			for (int i = 0; i < bullets.Count; i++) {
				
				// Moves in local space at 0.5 units per second toward the hole's centre.
				bullets[i].transform.localPosition =  Vector2.MoveTowards(bullets[i].transform.localPosition , Vector2.zero,Time.deltaTime*0.5f);
				
				// A squared distance of 0.01 means the bullet is within 0.1 units of the centre.
				if(bullets[i].transform.localPosition.sqrMagnitude< 0.01f){
					ReleaseBullet(i);
				}
			}
		}
	}

	void ReleaseBullet(int numBul){
		Launcher.runtime.ChangeCurFluingBulletCount(-1);
		Destroy(bullets[numBul].gameObject);
		bullets.RemoveAt(numBul);
		velosityBullet.RemoveAt(numBul);
	}
}
