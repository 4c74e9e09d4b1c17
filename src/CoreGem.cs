/*
 * A core gem that MoveToFinishPoint sends out along a direction from its start position. Update
 * moves it at 3.5 units per second until it passes the finish distance. It then leaves a solid
 * copy under the given parent and snaps back home with its sprite hidden until EnabledCore shows
 * it again. Its idle animation starts after a random delay of 0 to 1.2 seconds.
 */
using UnityEngine;

public class CoreGem : BaseObstacles
{

    [SerializeField]
    private SpriteRenderer spriterender;

    private Vector2 startPos;
    private bool canMove;
    private Vector2 delta;
    private Vector2 finish;
    private Transform parent;
    private float timerToStartAnim;

    void Start()
    {
        startPos = transform.localPosition;
        anim.enabled = false;
        // The random delay keeps neighbouring cores from animating in step.
        timerToStartAnim = Random.Range(0f, 1.2f);
    }

    void CountAndDestroy()
    {
        GameController.runtime.IncreaseHitObstaclCount(curChypType, transform.position);
        DestroyGem();
    }

    public void MoveToFinishPoint(Vector2 localpos, Transform _parent)
    {
        canMove = true;
        finish = localpos;
        parent = _parent;
        delta = (finish - startPos).normalized;
    }

    public void Burn()
    {
        anim.SetTrigger("burn");
    }

    public void EnabledCore()
    {
        spriterender.enabled = true;
    }

    void Update()
    {
        if (timerToStartAnim > 0)
        {
            timerToStartAnim -= Time.deltaTime;
            if (timerToStartAnim <= 0)
            {
                anim.enabled = true;
            }
        }
        if (canMove)
        {
            transform.Translate(delta * Time.deltaTime * 3.5f, Space.Self);
            // Movement stops once the core is farther from its parent's origin than the finish
            // point is. For example, a finish of (0.6, 0.8) has a squared length of 1, so the copy
            // is made once the squared length of localPosition exceeds 1.
            if (transform.localPosition.sqrMagnitude > finish.sqrMagnitude)
            {
                var newCore = (Instantiate(this.gameObject) as GameObject).transform;
                newCore.position = transform.position;
                newCore.transform.parent = parent;
                newCore.name = "core";
                // The copy is made solid and put on the obstacles layer, so it acts as an ordinary
                // obstacle while this original goes back to its start position.
                newCore.collider2D.isTrigger = false;
                newCore.gameObject.layer = LayerMask.NameToLayer("obstacles");
                transform.localPosition = startPos;
                spriterender.enabled = false;
                canMove = false;
            }
        }
    }

    protected override void FreezeGem()
    {
        CountAndDestroy();
    }
}
