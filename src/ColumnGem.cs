/*
 * When frozen, this gem reports a hit of its type at its position and then destroys itself.
 */
using UnityEngine;

public class ColumnGem : BaseObstacles
{

    void CountAndDestroy()
    {
        GameController.runtime.IncreaseHitObstaclCount(curChypType, transform.position);
        DestroyGem();
    }

    protected override void FreezeGem()
    {
        CountAndDestroy();
    }
}
