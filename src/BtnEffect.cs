/*
 * Enables the object's Animator after a random delay of 0 to 2 seconds, staggering otherwise
 * identical buttons, and removes itself when no Animator is present.
 */
using UnityEngine;

public class BtnEffect : MonoBehaviour 
{
	Animator anim;
	float delay;
	float timeToStart;

	void Awake()
	{
		anim = GetComponent<Animator>();
		if(anim == null)
		{
			Destroy(this);
			return;
		}
		anim.enabled = false;
		timeToStart = Random.Range(0, 2f);
	}

	void Update()
	{
		delay += Time.deltaTime;
		if(delay >= timeToStart)
		{
			delay = 0;
			anim.enabled = true;
		}
	}
}
