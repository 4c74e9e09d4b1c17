/*
 * Moves an object back and forth between startPos and endPos at moveSpeed, but only while
 * GameController.canMoving is set. It turns around when it comes within 0.1 units of the current
 * target.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour {
    [HideInInspector]
    public Vector2 startPos;
	[HideInInspector]
	public Vector2 endPos;
	public float moveSpeed;
	public static bool translate=true;
	private Vector2 targetPos;
	
	private Transform cachedTransform;
	/// <summary>
	/// Hides Component.transform and caches the first lookup for later calls.
	/// </summary>
	public Transform transform {
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = base.transform;
			}
			return cachedTransform;
		}
	}

    void Start(){
		transform.localPosition = startPos;
		targetPos = endPos;
		normalizedMoveVector=endPos-startPos;
		normalizedMoveVector.Normalize();
	}
	
	Vector2 normalizedMoveVector;
	void FixedUpdate () {
		if(GameController.canMoving){
			transform.Translate(normalizedMoveVector*moveSpeed*Time.deltaTime);
			// A squared distance below 0.01 means the object is within 0.1 units of targetPos.
			if(((Vector2)transform.position - targetPos).sqrMagnitude<0.01){
				if(targetPos==endPos){
					targetPos=startPos;
				}else {
					targetPos=endPos;
				}
				// The direction is rebuilt from the current position rather than from endPos -
				// startPos, so any overshoot is corrected on the way back.
				normalizedMoveVector=targetPos- (Vector2)transform.position;
				normalizedMoveVector.Normalize();
			}
		}
	}

    public void SetParametr(Vector2 _start,Vector2 _end,float _speed){
        startPos = _start;
        endPos = _end;
        moveSpeed = _speed;
    }
}
