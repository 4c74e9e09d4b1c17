/*
 * A spring that bounces bullets. Each bullet contact plays a sound and the spring animation,
 * awards (hitScore[0] + the bullet's bonus) times the multiplier, and, when HasScore is set,
 * counts the hit on the bullet. The empty BurnGem leaves it unaffected by burning.
 */
using UnityEngine;

public class SpringObstacle : BaseObstacles
{
    public float speedMinimum;
    private Vector2 minSpeed;

    protected override void OnCollisionEnter2D(Collision2D other)
    {
        var bullet = other.transform.GetComponent<Bullet>();
        if (other.collider.CompareTag("bullet"))
        {
            SoundController.SoundPlay("rezina", false);
            anim.SetTrigger("spring");
            float score = (hitScore[0] + bullet.BonusScore) * GameUI.runtime.scoreMultiplier;
            GameUI.runtime.IncreaseScoreWithLable(score, scoretext);
            if (HasScore)
            {
                bullet.IncreaseHitScoreCount();
            }
        }
    }

    protected override void BurnGem(Bullet bullet)
    {

    }
}
