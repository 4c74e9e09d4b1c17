/*
 * A chain link that tints its sprite on bullet hits and disables its distance joint on the third
 * hit. In play mode it destroys itself on touching the floor, an urn or a wall.
 */
using UnityEngine;

public class ChainElement : MonoBehaviour 
{
	public bool mainelement;

	[SerializeField]
	SpriteRenderer sprite;

	public DistanceJoint2D dJoint;
	[HideInInspector]
	protected new Rigidbody2D rigidbody2D;

	float hitCount;

	void Awake()
	{
		rigidbody2D = base.rigidbody2D;
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if(other.collider.CompareTag("bullet"))
		{
			 if((hitCount += 1) == 3)
			{
				dJoint.enabled = false;
			}
			else
			{
				// The tint is 0.3 grey after the first hit and 0.6 grey after the second.
				sprite.color = new Color(0.3f * hitCount,0.3f * hitCount,0.3f * hitCount);
			}
		}
		if(other.collider.CompareTag("floor") || other.collider.CompareTag("urn") || other.gameObject.name == "wall")
		{
			if(GenWindow.isPlayMode)
				Destroy(gameObject);
		}
	}
}
