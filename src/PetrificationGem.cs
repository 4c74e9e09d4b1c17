/*
 * An anti-boost that appears after 1.3 seconds. When a bullet hits it, it holds that bullet and,
 * one second later, turns it into an inert gray ball. The ball is untagged, put on layer 8, made
 * kinematic, taken out of the flying count and stripped of its Bullet component. Only one bullet
 * is handled at a time; other hits are ignored until the conversion ends.
 */
using UnityEngine;
using System.Collections;

public class PetrificationGem : BaseAntiBosts
{

    Transform bullet;
    [SerializeField]
    private SpriteRenderer srender;

    void Start()
    {
        srender.enabled = false;
        collider2D.enabled = false;
        StartCoroutine(EnebledAntibost());
    }

    IEnumerator EnebledAntibost()
    {
        yield return new WaitForSeconds(1.3f);
        srender.enabled = true;
        collider2D.enabled = true;
        appearedEffect.SetActive(false);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("bullet") && bullet == null)
        {
            bullet = other.transform;
            srender.color = Color.white;
            srender.color = Color.red;
            StartCoroutine(ConvertBullet());
        }
    }

    IEnumerator ConvertBullet()
    {
        yield return new WaitForSeconds(1f);
        // Unity's equality check treats a destroyed object as null, so a bullet removed during the
        // wait is skipped.
        if (bullet != null)
        {
            Launcher.runtime.ChangeCurFluingBulletCount(-1);
            bullet.tag = "Untagged";
            bullet.gameObject.layer = 8;
            bullet.rigidbody2D.isKinematic = true;
            // The gray sprite is set while the Bullet component still exists, just before that
            // component is destroyed.
            bullet.GetComponent<Bullet>().SetSprite(Bullet.SpriteType.Gray);
            Destroy(bullet.GetComponent<Bullet>());
            srender.color = Color.white;
            bullet = null;
        }
    }
}
