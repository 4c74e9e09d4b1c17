/*
 * An obstacle that, when frozen, reports a hit at its position to GameController and destroys
 * itself.
 */
using UnityEngine;

public class WingsGem : BaseObstacles
{
	[SerializeField]
	bool wings2;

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
