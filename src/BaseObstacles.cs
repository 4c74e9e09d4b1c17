/*
 * Shared hit and scoring behaviour for gems hit by bullets. Each bullet contact, and each further
 * 0.3 s of contact that lasts, counts as one hit. Every hit except the last plays "hit<n>" and
 * awards the next hitScore entry. The last hit disables the collider, awards the final entry and
 * plays "die". BurnGem follows the same sequence without touching the bullet's hit count, and
 * scores go to a floating label via GameUI.
 */
using UnityEngine;

public class  BaseObstacles  : MonoBehaviour {
	protected Transform transform;
	protected GameObject gameObject;
	protected Animation animation;
	protected Rigidbody2D rigidbody2D;
	protected Collider2D collider2D;
	protected Animator anim;
	protected SpriteRenderer sprite;
 	public bool canRotate;
	public GameController.CollectItemType curChypType;
	/// <summary>
	/// Gives one score per hit. Its length sets how many hits the gem takes, and an empty array
	/// makes the gem ignore hits.
	/// </summary>
	[SerializeField] protected int[] hitScore;
	protected int hitCount;
	[SerializeField] protected Transform scoretext;
	protected bool wasFreeze;
	[SerializeField] protected float bounceWhenCollision;

	void Awake(){
		anim = GetComponent<Animator>();
		sprite = GetComponent<SpriteRenderer>();
		transform = base.transform;
		gameObject = base.gameObject;
		animation = base.animation;
		rigidbody2D = base.rigidbody2D;
		collider2D = base.collider2D;
	}

	protected virtual void OnCollisionEnter2D(Collision2D other) {
		if(other.collider.CompareTag("bullet")){
			float addScore = 0;
			Bullet b = other.transform.GetComponent<Bullet>();
			if(anim != null && !anim.enabled){
				anim.enabled = true;
			}
			// Example with hitScore {10,20,30}: the first two hits play "hit0" and "hit1" and
			// award 10 and 20, and the third hit (2+1 is not less than 3) goes to the final
			// branch. With a single entry, the first hit is already the final one.
			if((hitCount+1) < hitScore.Length){
				anim.SetTrigger("hit" + hitCount.ToString());
				// Example: entry 10, bullet bonus 2 and multiplier 2 give (10+2)*2 = 24.
				addScore = (hitScore[hitCount] + b.BonusScore)  * GameUI.runtime.scoreMultiplier;
				IncreaseScore(addScore);
				hitCount ++;
				if (this.HasScore) {
					b.IncreaseHitScoreCount();
				}
				
				
			}
			else if(hitScore.Length > 0){
				this.collider2D.enabled = false;
				addScore = (hitScore[hitScore.Length - 1] + b.BonusScore) * GameUI.runtime.scoreMultiplier;
				IncreaseScore(addScore);
				anim.SetTrigger("die");	
				if (this.HasScore) {
					b.IncreaseHitScoreCount();
				}
				
			}
		}
	}

	/// <summary>
	/// One timer covers every bullet in contact with this gem. It is reset on each repeat hit and
	/// on any bullet's exit.
	/// </summary>
	private float timeTrigerNextCollision;
	private void OnCollisionStay2D(Collision2D coll){
		if(coll.collider.CompareTag("bullet")){
			timeTrigerNextCollision += Time.deltaTime;
			// Contact that lasts longer than 0.3 s counts as another hit.
			if(timeTrigerNextCollision > 0.3f){
				this.OnCollisionEnter2D(coll);
				timeTrigerNextCollision =0;
			}
		}
	}

	private void OnCollisionExit2D(Collision2D coll){
		if (coll.collider.CompareTag("bullet")) {
			timeTrigerNextCollision = 0;
		}
	}

	/// <summary>
	/// Nothing is shown when no score label is assigned. Subclasses may override this to handle the
	/// score differently.
	/// </summary>
	protected virtual void IncreaseScore(float val){
		if(scoretext != null){
			GameUI.runtime.IncreaseScoreWithLable(val, scoretext);
		}
	}

	public float bounce{
		get{
			return bounceWhenCollision;
		}
	}
	protected virtual void BurnGem(Bullet bullet){
		float addScore = 0;
		if(anim != null && !anim.enabled){
			anim.enabled = true;
		}
		if((hitCount+1) < hitScore.Length){
			anim.SetTrigger("hit" + hitCount.ToString());
			addScore = (hitScore[hitCount] + bullet.BonusScore) * GameUI.runtime.scoreMultiplier;
			IncreaseScore(addScore);
			
			hitCount ++;
		}
		else if(hitScore.Length > 0){
			this.collider2D.enabled = false;
			addScore = (hitScore[hitScore.Length - 1] + bullet.BonusScore ) * GameUI.runtime.scoreMultiplier;
			IncreaseScore(addScore);
			anim.SetTrigger("die");		}
	}
	
	protected virtual void FreezeGem(){
		Destroy(this.gameObject);
	}

	protected virtual void DestroyGem(){
		Destroy(this.gameObject);
	}

  	public bool HasScore{
		get{
			// True when the gem has at least one score entry. Only then do hits count toward the
			// bullet's hit-score tally.
			if(hitScore.Length > 0){
				return true;
			}
			return false;
		}
	}

	private void DetachLable(){
		if(canRotate && scoretext != null){
			// Reparents the label to this object's parent so it stops following this object's own
			// rotation. ReturnLable reattaches it.
			scoretext.transform.parent = this.transform.parent;
		}
	}

	private void ReturnLable(){
		if(canRotate && scoretext != null){
			scoretext.transform.parent = this.transform;
		}
	}
}
