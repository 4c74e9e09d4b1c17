using UnityEngine;

public class AimPoint : MonoBehaviour {
    public SpriteRenderer sprite;
    public static Collider2D obstacles_prew;
    public bool HasObstacles(ref bool isCollectitem)
    {
        // Radius 0.16 around the point, checked against obstacle and collectible layers only.
        var obstacle =  Physics2D.OverlapCircle(transform.position, 0.16f, 1 << LayerMask.NameToLayer("obstacles") | 1 << LayerMask.NameToLayer("collectItem"));
        // The collider last reported is not reported again (GhostBullet clears it for each new
        // preview), so one obstacle stops only one point of the aim line.
        if (obstacles_prew == obstacle && obstacle!=null)
        {
            if(obstacle.gameObject.layer == LayerMask.NameToLayer("collectItem")) isCollectitem = true;
            obstacles_prew = obstacle;
            return false;
        }
        if (obstacle == null)
        {
            return false;
        }
        if (obstacle.gameObject.layer == LayerMask.NameToLayer("collectItem"))
        {
            isCollectitem = true;
        }
        obstacles_prew = obstacle;
        return true;
    }

    public void SetSprite(Sprite _sprite)
    {
        sprite.sprite = _sprite;
    }
}
