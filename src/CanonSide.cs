/*
 * Passes bullet collisions on this collider to the CanonGem, together with the side that was hit.
 */
using UnityEngine;

public class CanonSide : MonoBehaviour 
{
	[SerializeField]
	CanonGem canongem;
	[SerializeField]
	CanonGem.Sidehit side;

	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.collider.CompareTag("bullet"))
		{
			canongem.BulletHit(side);
		}
	}
}
