/*
 * Plays the star reveal on the animator and passes animation-event callbacks on to subscribers.
 * The star-end event fires once the star callbacks reach the requested star count, and the
 * button-end event fires on each button callback.
 */
using UnityEngine;

public class AnimListener : MonoBehaviour 
{ 
	public delegate void AnimEndHendler();
	public AnimEndHendler event_starsAnimEnd;
	public AnimEndHendler event_btnAnimEnd;
	[SerializeField]
	Animator animstar;
	int starscount;
	int counterAnim;

	public void StartAnimation( int _starscount)
	{
		SoundController.SoundPlay("star3", false);
		starscount = _starscount;
		animstar.enabled = true;
		animstar.SetInteger("starscount", _starscount);
	}

	public void StopStarAnim()
	{
		animstar.enabled = false;
	}

	void AnimStarsEnd()
	{
		// The counter is pre-incremented. With 3 stars, the first and second callbacks replay the
		// sound and the third raises the event.
		if(++ counterAnim == starscount)
		{
			if(event_starsAnimEnd != null)
				event_starsAnimEnd();
		}
		else
			SoundController.SoundPlay("star3", false);

	}


	void BtnAnimEnd()
	{
		if(event_btnAnimEnd != null)
			event_btnAnimEnd();
	}
}
