using UnityEngine;

/// <summary>
/// Keeps this object at the target's position (the enemy's health bar follows its fallowPoint).
/// </summary>
public class FallowObject : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target != null)
			transform.position = target.position;
	}
}
