/*
 * An obstacle whose animator runs only when Random.Range(0,101) returns 81 to 100, which is 20 of
 * 101 values. Freezing counts it and destroys it.
 */
using UnityEngine;

public class TripleGem : BaseObstacles
{
	void Start()
	{
		anim.enabled = Random.Range(0, 101) > 80 ? true : false;
	}


	void CountAndDestroy()
	{
		GameController.runtime.IncreaseHitObstaclCount(curChypType, this.transform.position);
		DestroyGem();
	}

	protected override void FreezeGem()
	{
		CountAndDestroy();
	}
}
