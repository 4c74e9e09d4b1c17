/*
 * An obstacle with a set of spikes. A bullet hit plays the hit animation until the obstacle is
 * burned. CreateNewSpike enables every spike, and MinusSpike plays the animation of each spike
 * that is active. Burning happens once: it plays the burn animation and destroys every spike.
 */
using UnityEngine;

public class SpikeGem : BaseObstacles
{

    [SerializeField]
    private Spike[] spike;

    private bool spawnNewSpike;
    private float timeWaitForRespaunSpike;
    private bool isBurned;

    void Start()
    {

    }

    protected override void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("bullet") && !isBurned)
        {
            anim.SetTrigger("hit");
        }
    }

    public void CreateNewSpike()
    {
        for (int i = 0; i < spike.Length; i++)
        {   
            spike[i].EnableSpike();
        }
    }

    protected override void BurnGem(Bullet bullet)
    {
        if (!isBurned)
        {
            isBurned = true;
            anim.SetTrigger("burn");
            foreach (var oneSpike in spike)
            {
                Destroy(oneSpike.gameObject);
            }
        }
    }

    public void MinusSpike()
    {
        for (int i = 0; i < spike.Length; i++)
        {
            // Inactive spikes are skipped, so only the spikes currently shown animate.
            if (spike[i].gameObject.activeSelf)
            {
                spike[i].PlayAnim();
            }
        }
    }
}
