/*
 * Plays the Animator state paired with an index, ignoring indexes past the list's end.
 */
using UnityEngine;


public class MiniTutorial : MonoBehaviour {

	[SerializeField]	AnimatorLauncher[] allanim;
	void PlayAnim(int number)
	{
			if(number < allanim.Length)
			{
				allanim[number].anim.Play(allanim[number].stateName);
			}
	}
}

[System.Serializable]
public class AnimatorLauncher
{
	public Animator anim;
	public string stateName;
}
