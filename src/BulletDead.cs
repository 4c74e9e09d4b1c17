/*
 * Flies a projectile in a straight line from a start point to a point 4 units away, then awards
 * score, plays a sound and switches on its animator. DestroyBullet reports the end to
 * GameController and removes the object.
 */
using UnityEngine;

public class BulletDead : MonoBehaviour {
    //atomkugel,die ohne animation mit gradlinien bahn fliegt.
    [SerializeField]
    private Animator anim;
    private bool canMove;
    Vector3 startPos;
    Vector3 endPos;
    void Start()
    {
    }

    /// <summary>
    /// startet den flug der atomkugel.
    /// </summary>
    /// <param name="_angle"></param>
    /// <param name="_startPos"></param>
    public void FireDeadBullet(float _angle,Vector3 _startPos)
    {
        startPos = _startPos;
        // The angle is shifted by -90 degrees, so an angle of 90 aims along +x: cos 0 = 1 and sin
        // 0 = 0 give endPos = start + (4, 0).
        var _xTarget = startPos.x + 4*Mathf.Cos((_angle-90) * Mathf.Deg2Rad);
        var _yTarget = startPos.y + 4*Mathf.Sin((_angle - 90) * Mathf.Deg2Rad);
        endPos = new Vector3(_xTarget, _yTarget, startPos.z);
        canMove = true;
    }
    void FixedUpdate()
    {
        if (canMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, endPos, 0.2f);
            // The flight ends within about 0.32 units of endPos (squared distance 0.1). The score
            // and sound are given once, because canMove is cleared here.
            if ((transform.position - endPos).sqrMagnitude < 0.1f)
            {
                GameUI.runtime.IncreaseScoreWithLable(2500 * GameUI.runtime.scoreMultiplier, transform, false);
                SoundController.SoundPlay("finalballfinish", false);
                canMove = false;
                anim.enabled = true;
            }
        }
    }
    void Update()
    {
        
    }
    void DestroyBullet()
    {
        GameController.runtime.DeadBulletAnimEnd();
        Destroy(gameObject);

    }
}
