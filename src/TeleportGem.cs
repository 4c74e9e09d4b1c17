/*
 * A rotating teleporter for bullets. In play mode it detaches and hides its exit points. It
 * captures each entering bullet by saving its velocity, parenting it, making it kinematic and
 * disabling its collider. It draws the bullet toward the centre at 0.5 units per second, then
 * releases it at a random exit with the saved velocity. bullets and velosityBullet are parallel
 * lists that must stay index-aligned.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeleportGem : BaseObstacles
{

	[SerializeField]
	SpriteRenderer sRenderer;


	public Transform[] spaunPoint;
	List<Transform> bullets;
	List<Vector3> velosityBullet;

	void Start () 
	{

		bullets = new List<Transform>();
		velosityBullet = new List<Vector3>();
		if(GenWindow.isPlayMode)
		{
			// Detached exits stay fixed in the world while the gem rotates.
			transform.DetachChildren();
			DisableVisualExit();
		}
	}

	void DisableVisualExit()
	{
		for(int i = 0; i < spaunPoint.Length; i ++)
		{
			spaunPoint[i].GetComponent<SpriteRenderer>().enabled = false;
			spaunPoint[i].GetComponent<Collider2D>().enabled = false;
		}
	}

	 void OnTriggerEnter2D(Collider2D other)
	{

		if(other.CompareTag("bullet"))
		{
			velosityBullet.Add(other.rigidbody2D.velocity);
			other.transform.parent = transform;
			other.rigidbody2D.isKinematic = true;
			other.enabled = false;
			bullets.Add(other.transform);

			SoundController.SoundPlay("teleport", false);
		}
	}

	/// <summary>
	/// An empty override, so bullets do not burn this gem.
	/// </summary>
	protected override void BurnGem (Bullet bullet)
	{
	}


	void FixedUpdate()
	{
		if(!GenWindow.isPlayMode)
			return;

		transform.Rotate(0,0,-1);
		if(bullets.Count > 0)
		{
			for(int i = 0; i < bullets.Count; i++)
			{
				bullets[i].transform.localPosition = Vector2.MoveTowards(bullets[i].transform.localPosition, Vector2.zero, Time.deltaTime * 0.5f);
				// A squared distance of 0.01 means within 0.1 units of the centre.
				if(bullets[i].transform.localPosition.sqrMagnitude < 0.01f)
				{
					ReleaseBullet(i);
				}
			}
		}
	}

	void ReleaseBullet(int numBul)
	{
		SoundController.SoundPlay("teleport", false);
		bullets[numBul].transform.parent = transform.parent;
		bullets[numBul].transform.position = spaunPoint[ Random.Range(0, spaunPoint.Length)].position;

		Rigidbody2D r2d = bullets[numBul].rigidbody2D;
		r2d.isKinematic = false;
		bullets[numBul].GetComponent<Bullet>().EnableCollider();
		r2d.velocity = velosityBullet[numBul];


		// Both lists drop the same index to stay aligned.
		bullets.RemoveAt(numBul);
		velosityBullet.RemoveAt(numBul);
	}

}
