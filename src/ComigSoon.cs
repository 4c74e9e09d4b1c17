/*
 * Coming-soon window that closes through BaseWindow and starts the "playstatic" trigger on every
 * star animator.
 */
using UnityEngine;

public class ComigSoon : BaseWindow
{
	[SerializeField]
	private Animator[] stars;

	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetTrigger("playstatic");
		}
	}
}
