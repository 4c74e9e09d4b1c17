/*
 * A basic gem whose idle animation runs on about one gem in five, chosen at Start. The isSimple2
 * variant, after its first bullet hit, starts a ten-second timer that then resets hitCount to 0
 * and plays the start animation. Freezing reports a hit and destroys the gem.
 */
using UnityEngine;

public class SimpleGem : BaseObstacles
{
    [SerializeField]
    private bool isSimple2;

    private float tenSeconds;
    private bool startCount;

    void Start()
    {
        // Random.Range with int arguments returns 0 to 100 here, and only 81 to 100 pass, which is
        // 20 of 101 values.
        anim.enabled = (Random.Range(0, 101) > 80 ? true : false);
    }

    protected override void OnCollisionEnter2D(Collision2D other)
    {
        base.OnCollisionEnter2D(other);
        if (other.collider.CompareTag("bullet"))
        {
            // hitCount is read after the base handling. Only a hit that leaves it at 1 starts the
            // timer.
            if (isSimple2 && hitCount == 1)
            {
                tenSeconds = 0;
                startCount = true;
            }
        }
    }

    void Update()
    {
        if (startCount)
        {
            tenSeconds += Time.deltaTime;
            if (tenSeconds > 10)
            {
                tenSeconds = 0;
                startCount = false;
                hitCount = 0;
                anim.SetTrigger("start");
            }
        }
    }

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
