using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Applies a constant force every physics step to each collider inside the trigger.
/// </summary>
public class WindComponent : MonoBehaviour 
{
	public Vector2 Force = Vector2.zero;

	List<Collider2D> objects = new List<Collider2D>();

	void FixedUpdate()
	{
		// An object destroyed inside the trigger sends no exit, so its collider is dropped here.
		objects.RemoveAll(o => o == null);
		for(int i = 0; i < objects.Count; i++)
		{
			// A collider with no attached rigidbody has nothing to push.
			Rigidbody2D r2d = objects[i].attachedRigidbody;
			if (r2d != null)
				r2d.AddForce(Force);
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		objects.Add(other);
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		objects.Remove(other);
	}
}
