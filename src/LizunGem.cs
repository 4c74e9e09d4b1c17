/*
 * An anti-boost that appears after 1.2 seconds and catches the first bullet that enters its
 * trigger. The caught bullet is untagged, put on layer 8, parented here, made kinematic and taken
 * out of the flying count, and FixedUpdate pulls it to the centre at 2 units per second. A later
 * bullet entering after the catch is complete frees it, restoring its tag, layer 10, collider,
 * physics and count. One second later the trap can catch again.
 */
using UnityEngine;
using System.Collections;

public class LizunGem : BaseAntiBosts
{
    /// <summary>
    /// The held bullet, or null when the trap is empty.
    /// </summary>
    private Transform bullet;
    /// <summary>
    /// This becomes true once the held bullet reaches the centre. Until then, other bullets
    /// entering only replay the sound and animation.
    /// </summary>
    private bool ballWasCatch;
    [SerializeField]
    private SpriteRenderer picture1;
    [SerializeField]
    private SpriteRenderer picture2;

    void Start()
    {
        picture1.enabled = false;
        picture2.enabled = false;
        collider2D.enabled = false;
        StartCoroutine(EnebledAntibost());
    }

    IEnumerator EnebledAntibost()
    {
        yield return new WaitForSeconds(1.2f);
        picture1.enabled = true;
        picture2.enabled = true;
        collider2D.enabled = true;
        SoundController.SoundPlay("antiboost1", false);
        appearedEffect.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("bullet"))
        {
            if (bullet == null)
            {
                bullet = other.transform;
                Launcher.runtime.ChangeCurFluingBulletCount(-1);
                bullet.tag = "Untagged";
                bullet.gameObject.layer = 8;
                bullet.parent = this.transform;
                // The caught bullet's own collider is switched off, so it stops producing trigger
                // events while it is held.
                other.enabled = false;
                bullet.rigidbody2D.isKinematic = true;
            }
            else if (ballWasCatch)
            {
                // The trap's collider stays off until WaitAndLaunch finishes, so the freed ball is
                // not caught again straight away.
                collider2D.enabled = false;
                bullet.tag = "bullet";
                bullet.gameObject.layer = 10;
                bullet.parent = null;
                bullet.GetComponent<Bullet>().EnableCollider();
                bullet.rigidbody2D.isKinematic = false;               
                Launcher.runtime.ChangeCurFluingBulletCount(+1);
                StartCoroutine(WaitAndLaunch());
            }
            SoundController.SoundPlay("antiboost1", false);
            anim.SetTrigger("play");
        }
    }
    void FixedUpdate()
    {
        if (bullet != null && !ballWasCatch)
        {
            bullet.transform.localPosition = Vector2.MoveTowards(bullet.transform.localPosition, Vector2.zero, Time.deltaTime * 2);
            // A squared length under 0.001 means the bullet is within about 0.032 units of the
            // centre.
            if (bullet.transform.localPosition.sqrMagnitude < 0.001f)
            {
                ballWasCatch = true;
            }
        }
    }

    IEnumerator WaitAndLaunch()
    {
        yield return new WaitForSeconds(1f);
        collider2D.enabled = true;
        bullet = null;
        ballWasCatch = false;
    }
}
