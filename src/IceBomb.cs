/*
 * Makes the bomb follow the pointer in world space until the first mouse press. That press starts
 * the scale tween and stops the following. BlowUpBomb then sends FreezeGem to obstacle colliders
 * within radius 1, lets the launcher shoot again and destroys the bomb.
 */
using UnityEngine;

public class IceBomb : MonoBehaviour {
    [SerializeField]
    TweenScale tscale;
    Vector2 curTouchPos;
    Vector2 mousePos;
    Vector2 delta;
    bool canDrag = true;
	void Start () {
        
     
      curTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos = curTouchPos;
        // The bomb is placed at the pointer with z set to 1.
        transform.position = new Vector3(curTouchPos.x, curTouchPos.y,1);
		
	}
	
	// Update is called once per frame
	void Update () {
        if (canDrag)
        {
         
            curTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
             delta = curTouchPos - mousePos;
            transform.Translate(delta, Space.World);
            mousePos = curTouchPos;


            if (Input.GetMouseButtonDown(0))
            {
                tscale.enabled = true;
                canDrag = false;
            }
        }

		
	}

    public void BlowUpBomb() {
        // curTouchPos stops changing once canDrag is false, so the circle is centred where the
        // press happened.
        Collider2D[] gemsInBombCircle = Physics2D.OverlapCircleAll(curTouchPos , 1, 1 << LayerMask.NameToLayer("obstacles"));
        foreach (var g in gemsInBombCircle)
        {
            g.SendMessage("FreezeGem", SendMessageOptions.DontRequireReceiver);
        }
        Launcher.runtime.canShot = true;
        Destroy(gameObject);
    }
}
