/*
 * A collectible boost that stays hidden and out of collisions for 1.1 seconds after it wakes, then
 * applies the effect chosen by curBost to the bullet that hits it. The score and double-ball
 * boosts enable their animation and do not call DestroyBost here. The size, urn and fire boosts
 * destroy themselves at once. After any effect, the static BostHit event is raised with the boost
 * type, and a score of (500 + the bullet's bonus) times the current multiplier is shown at the
 * Lable position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bosts : MonoBehaviour
{

    public delegate void BostDelegate(GlobalDataKeeper.BoostType bostType);
    /// <summary>
    /// This delegate is static, so it is shared by every boost instance; a listener added here
    /// hears hits on all boosts until it is removed.
    /// </summary>
    public static BostDelegate BostHit;

    [SerializeField]
    private GlobalDataKeeper.BoostType curBost;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Transform Lable;
    [SerializeField]
    private SpriteRenderer sRender;
    [SerializeField]
    private Collider2D collider;

    /// <summary>
    /// The Animator's enabled flag from the scene is passed on to the coroutine. The animation is
    /// paused during the appear delay and turned back on only if it was on to begin with.
    /// </summary>
    void Awake()
    {
        if (anim.enabled)
        {
            anim.enabled = false;
            StartCoroutine(EnableBust(true));
        }
        else
        {
            StartCoroutine(EnableBust(false));
        }
        // The boost is hidden and cannot collide until EnableBust runs, so a bullet cannot pick up
        // a boost that has not appeared yet.
        sRender.enabled = false;
        collider.enabled = false;
    }

    IEnumerator EnableBust(bool animWasEnable)
    {
        yield return new WaitForSeconds(1.1f);
        sRender.enabled = true;
        collider.enabled = true;
        if (animWasEnable)
        {
            anim.enabled = true;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("bullet"))
        {
            // The collider is turned off first, so further contacts from the same hit cannot apply
            // the boost a second time.
            collider.enabled = false;
            var bullet = other.transform.GetComponent<Bullet>();

            if (curBost == GlobalDataKeeper.BoostType.Score_bost)
            {
                other.transform.GetComponent<Bullet>().isScoreBost = true;
                // The multiplier rises before the score at the end of this method is computed, so
                // this hit already counts with it. For example, with multiplier 1 and bonus 0, the
                // award is (500 + 0) * 2 = 1000.
                GameUI.runtime.scoreMultiplier++;
                if (anim != null)
                {
                    anim.enabled = true;
                }
                Kontagent.LogEvent(Kontagent.Subtype.it_score_boost_collect, "score_boost_collect", Kontagent.DataType.bost);
                SoundController.SoundPlay("bonus", false);
            }
            if (curBost == GlobalDataKeeper.BoostType.Double_ball_bost)
            {
                collider2D.enabled = false;
                // The clone copies the hitting bullet at the boost's position and gets its
                // velocity reversed, so the two balls leave in opposite directions. The launcher's
                // count of flying bullets is raised to include the clone.
                var newBull = (Instantiate(other.gameObject, transform.position, transform.rotation) as GameObject).transform;
                newBull.name = other.gameObject.name;
                newBull.rigidbody2D.velocity = other.rigidbody.velocity * -1;
                Launcher.runtime.ChangeCurFluingBulletCount(+1);
                newBull.GetComponent<Bullet>().SetSprite(Bullet.SpriteType.Green);
                newBull.parent = other.transform.parent;
                SoundController.SoundPlay("bonus", false);
                Kontagent.LogEvent(Kontagent.Subtype.it_freeball_boost_collect, "freeball_boost_collect", Kontagent.DataType.bost);
                if (anim != null)
                {
                    anim.enabled = true;
                }
            }
            if (curBost == GlobalDataKeeper.BoostType.Increase_ball_bost)
            {
                Kontagent.LogEvent(Kontagent.Subtype.it_bigball_boost_collect, "bigball_boost_collect", Kontagent.DataType.bost);
                // Fire is switched off before the size changes, so a ball never carries fire and a
                // size boost at once.
                if (bullet.isFireBullet)
                {
                    bullet.SwitchOfFire();
                }
                // Increase and decrease cancel each other. A shrunken ball goes back to scale 1
                // with the normal sprite; any other ball doubles to scale 2.
                if (bullet.isBostDecrease)
                {
                    bullet.isBostDecrease = false;
                    other.transform.localScale = Vector3.one;
                    bullet.SetSprite(Bullet.SpriteType.Normal);
                }
                else
                {
                    bullet.isBostIncrease = true;
                    other.transform.localScale = Vector3.one * 2;
                    bullet.SetSprite(Bullet.SpriteType.Increase);
                }
                SoundController.SoundPlay("bonus", false);
                DestroyBost();
            }
            if (curBost == GlobalDataKeeper.BoostType.Decrese_ball_bost)
            {
                if (bullet.isFireBullet)
                {
                    bullet.SwitchOfFire();
                }
                // This mirrors the increase case: an enlarged ball goes back to scale 1, and any
                // other ball is halved to scale 0.5.
                if (bullet.isBostIncrease)
                {
                    bullet.isBostIncrease = false;
                    other.transform.localScale = Vector3.one;
                    bullet.SetSprite(Bullet.SpriteType.Normal);
                }
                else
                {
                    bullet.isBostDecrease = true;
                    other.transform.localScale = Vector3.one / 2;
                    bullet.SetSprite(Bullet.SpriteType.Decrease);
                }
                SoundController.SoundPlay("bonus", false);
                DestroyBost();
            }
            if (curBost == GlobalDataKeeper.BoostType.Open_urn_bost)
            {
                Kontagent.LogEvent(Kontagent.Subtype.it_busket_boost_collect, "busket_boost_collect", Kontagent.DataType.bost);
                GameController.runtime.OpenRandomUrn();
                SoundController.SoundPlay("bonus", false);
                DestroyBost();
            }
            if (curBost == GlobalDataKeeper.BoostType.Fire_ball_bost)
            {
                Kontagent.LogEvent(Kontagent.Subtype.it_fire_boost_collect, "fire_boost_collect", Kontagent.DataType.bost);
                // Both size flags, the scale and the sprite are reset before SetFireBullet, so a
                // fire ball always starts at normal size.
                bullet.isBostDecrease = false;
                bullet.isBostIncrease = false;
                other.transform.localScale = Vector3.one;
                bullet.SetSprite(Bullet.SpriteType.Normal);
                other.gameObject.GetComponent<Bullet>().SetFireBullet();
                SoundController.SoundPlay("bonus", false);
                DestroyBost();
            }
            // The delegate is null when nobody has subscribed, and invoking it then would throw.
            if (BostHit != null)
            {
                BostHit(curBost);
            }
            // Unity's Destroy takes effect at the end of the frame, so this line still runs after
            // DestroyBost has been called above.
            GameUI.runtime.IncreaseScoreWithLable((500 + bullet.BonusScore) * GameUI.runtime.scoreMultiplier, Lable, false);
        }
    }

    private void DestroyBost()
    {
        Destroy(gameObject);
    }
}
