/*
 * An obstacle that sends its core gems out to random free spots on the hit side and restores them
 * after a delay. A bullet hitting the gem body counts as a centre hit, which launches the right
 * side and then the left side, but only when neither side is out. Left and right hits arrive
 * through the public BulletHit. Each side has a spawned flag and a timer: BulletHit sets the flag
 * and zeroes the timer, and Update clears the flag and shows the cores again after
 * debugTimeToRespawn seconds. Once burned, the gem ignores hits.
 */
using UnityEngine;

public class CanonGem : BaseObstacles
{

    public enum Sidehit
    {
        left,
        rigth,
        centr
    }

    [SerializeField]
    private CoreGem[] coresLeft;
    [SerializeField]
    private CoreGem[] coresRigth;
    /// <summary>
    /// This is the half-size, in the gem's local space, of the square in which core finish points
    /// are picked.
    /// </summary>
    [SerializeField]
    private float debugRadius;
    /// <summary>
    /// The number of seconds a side stays spawned before its cores are shown again and it can
    /// launch again.
    /// </summary>
    [SerializeField]
    private float debugTimeToRespawn;

    private bool leftIsSpauned;
    private float timeToSpawnLeft;
    private bool rigthIsSpauned;
    private float timeToSpaunRigth;
    private bool isBurned;
    private Vector2 finish;

    protected override void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("bullet") && !isBurned)
        {
            BulletHit(Sidehit.centr);
        }
    }

    /// <summary>
    /// Only the first call plays the burn animation and burns the cores; isBurned blocks every
    /// later call.
    /// </summary>
    protected override void BurnGem(Bullet bullet)
    {
        if (!isBurned)
        {
            isBurned = true;
            anim.SetTrigger("burn");
            foreach (var core in coresRigth)
            {
                core.Burn();
            }
            foreach (var core in coresLeft)
            {
                core.Burn();
            }
        }
    }

    public void BulletHit(Sidehit side)
    {
        if (isBurned)
        {
            return;
        }
        // A side that is already spawned falls through every branch and is ignored; it does not
        // turn into a centre hit.
        if (side == Sidehit.left && !leftIsSpauned)
        {
            foreach (var core in coresLeft)
            {
                finish = finishPos(side);
                // Up to 20 more random picks are tried until the point, converted to world space,
                // has no collider within 0.07. If none is free, the last pick is used anyway; the
                // core still receives the local-space point.
                for (int i = 0; !PosIsEmpty(transform.TransformPoint(finish)) && i < 20; i++)
                {
                    finish = finishPos(side);
                }
                core.MoveToFinishPoint(finish, transform.parent);
            }
            leftIsSpauned = true;
            timeToSpawnLeft = 0;
            anim.SetTrigger("hitl");
        }        
        else if (side == Sidehit.rigth && !rigthIsSpauned)
        {
            foreach (var core in coresRigth)
            {
                finish = finishPos(side);
                for (int i = 0; !PosIsEmpty(transform.TransformPoint(finish)) && i < 20; i++)
                {                    
                    finish = finishPos(side);                    
                }               
                core.MoveToFinishPoint(finish, transform.parent);
            }
            rigthIsSpauned = true;
            timeToSpaunRigth = 0;
            anim.SetTrigger("hitr");
        }
        else if (!rigthIsSpauned && !leftIsSpauned)
        {
            BulletHit(Sidehit.rigth);
            BulletHit(Sidehit.left);
            anim.SetTrigger("hitc");
        }
    }

    void Update()
    {
        if (leftIsSpauned)
        {
            // The timer grows by the frame time. With debugTimeToRespawn at 3, the cores reappear
            // on the first frame after 3 seconds have passed.
            timeToSpawnLeft += Time.deltaTime;
            if (timeToSpawnLeft > debugTimeToRespawn)
            {
                leftIsSpauned = false;
                foreach (var core in coresLeft)
                {
                    core.EnabledCore();
                }
            }
        }

        if (rigthIsSpauned)
        {
            timeToSpaunRigth += Time.deltaTime;
            if (timeToSpaunRigth > debugTimeToRespawn)
            {
                rigthIsSpauned = false;
                foreach (var core in coresRigth)
                {
                    core.EnabledCore();
                }
            }
        }
    }

    /// <summary>
    /// A left pick has x in [-r, 0] and a right pick has x in [0, r]; y is in [-r, r] for both. For
    /// example, with r = 1, a left point could be (-0.4, 0.9).
    /// </summary>
    private Vector2 finishPos(Sidehit side)
    {
        if (side == Sidehit.left)
        {
            return new Vector2(Random.Range(debugRadius * -1, 0), Random.Range(debugRadius * -1, debugRadius));
        }
        else
        {
            return new Vector2(Random.Range(0, debugRadius), Random.Range(debugRadius * -1, debugRadius));
        }
    }

    private bool PosIsEmpty(Vector2 touchPos)
    {
        // OverlapCircle returns null when no collider lies within 0.07 of the point, which is the
        // only case counted as empty.
        var coll = Physics2D.OverlapCircle(touchPos, 0.07f);
        if (coll == null)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
