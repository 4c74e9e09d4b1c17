/*
 * Catches a bullet entering the trigger. It links the bullet to the joint, removes it from the
 * launcher's in-flight count, untags and reparents it, removes its Bullet component and disables
 * this trigger. Update then shortens the joint by deltaTime each frame until it reaches 0.1.
 * Finally it snaps the ball onto this point and makes it kinematic.
 */
using UnityEngine;

public class SuckerSide : MonoBehaviour 
{
	[SerializeField]
	DistanceJoint2D joint;
	[SerializeField]
	Collider2D col;
	Transform ball;
	bool ballWasCatch;

	void Start ()  
	{
	
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.CompareTag("bullet"))
		{
			ball = other.transform;
			joint.connectedBody = ball.rigidbody2D;
			Launcher.runtime.ChangeCurFluingBulletCount(-1);
			ball.tag = "Untagged";
			ball.parent = transform.parent;
			col.enabled = false;
			ball.gameObject.layer = 8;
			Destroy(ball.GetComponent<Bullet>());
			ballWasCatch = true;
		}
	}

	void Update()
	{
		if(ballWasCatch)
		{
			if(joint.distance > 0.1f)
			{
				joint.distance -= Time.deltaTime;
			}
			else
			{
				ballWasCatch = false;
				ball.transform.position = transform.position;
				ball.rigidbody2D.isKinematic = true;
			}
		}
	}
}
