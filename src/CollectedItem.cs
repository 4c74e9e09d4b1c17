/*
 * A collectible that plays its hit animation when a bullet strikes it. When it lands in an urn
 * without a cap, it shows 500 on that urn and, in play mode only, raises the collected count and
 * removes itself. The empty FreezeGem and BurnGem overrides replace the base freeze and burn
 * handling with nothing.
 */
using UnityEngine;

public class CollectedItem : BaseObstacles
{

    void Start()
    {

    }

    protected override void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("bullet"))
        {
            anim.SetTrigger("hit");
        }
        if (other.gameObject.CompareTag("urn") && !other.gameObject.GetComponent<Urn>().UrnHasCap())
        {
            other.gameObject.GetComponent<Urn>().ShowFruitScore(500);
            IncreaseCount();
        }
    }

    protected override void FreezeGem()
    {

    }

    protected override void BurnGem(Bullet bullet)
    {

    }

    private void IncreaseCount()
    {
        if (GenWindow.isPlayMode)
        {
            GameController.runtime.IncreaseCollectObstaclesCount();
            Destroy(gameObject);
        }
    }
}
