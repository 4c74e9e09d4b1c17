/*
 * A soap bubble with an outer trigger (collider2D) and an inner colisionCollider. Contact from a
 * bullet or ghost caps that body's speed at 3, and the fifth contact of any kind pops the bubble.
 * A body that enters the trigger with a squared speed above 70 (about 8.37 units per second) pops
 * it at once and loses 20% of its speed. A slower body makes the inner collider solid again.
 */
using UnityEngine;

public class SoapGem : BaseObstacles
{
    [SerializeField]
    private RuntimeAnimatorController[] animControllers;
    [SerializeField]
    private Sprite[] soapSprite;//by size (large, middle, small)
    [SerializeField]
    private Collider2D colisionCollider;

    Vector2 targetPos;
    private float _scale = 1;

    void Start()
    {
        collider2D.isTrigger = true;
    }

    /// <summary>
    /// A scale of 1 uses the small sprite, radius 0.44 and the last animator controller; 2 uses the
    /// middle entries; 3 uses the large ones. Any other value is stored but changes nothing.
    /// </summary>
    public float scale
    {
        get { return _scale; }       // get method
        set
        {
            _scale = value;

            if (_scale == 1)
            {
                sprite.sprite = soapSprite[2];
                (collider2D as CircleCollider2D).radius = 0.44f;
                anim.runtimeAnimatorController = animControllers[2];
            }
            else if (_scale == 2)
            {
                sprite.sprite = soapSprite[1];
                (collider2D as CircleCollider2D).radius = 0.82f;
                anim.runtimeAnimatorController = animControllers[1];
            }
            else if (_scale == 3)
            {
                sprite.sprite = soapSprite[0];
                (collider2D as CircleCollider2D).radius = 1.1f;
                anim.runtimeAnimatorController = animControllers[0];
            }
        }
    }

    protected override void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("bullet") || other.collider.CompareTag("ghost"))
        {
            other.rigidbody.velocity = Vector2.ClampMagnitude(other.rigidbody.velocity, 3);
        }
        // After any contact the inner collider becomes a trigger, and it stays one until a slow
        // body enters the outer trigger.
        colisionCollider.isTrigger = true;

        // The counter rises on every collision, not only bullet hits. The fifth collision turns
        // off both colliders and plays the death animation.
        if ((hitCount += 1) >= 5)
        {
            colisionCollider.enabled = false;
            collider2D.enabled = false;
            anim.SetTrigger("death");
        }
        else
        {
            anim.SetTrigger("hit");
        }
    }

    void OnTriggerEnter2D(Collider2D trig)
    {
        // For example, a body moving at 9 units per second has a squared speed of 81, which is
        // above 70, so the bubble pops.
        if (trig.rigidbody2D.velocity.sqrMagnitude > 70f)
        {
            colisionCollider.enabled = false;            
            collider2D.enabled = false;
            trig.rigidbody2D.velocity *= 0.8f;            
            SoundController.SoundPlay("bubble", false);
            anim.SetTrigger("death");
        }
        else
        {
            colisionCollider.isTrigger = false;
        }
    }

    protected override void BurnGem(Bullet bullet)
    {
        DestroyGem();
    }
}
