/*
 * Runs an urn target. InitUrn sets whether it still has to be hit and whether it wears a cap. A
 * capped urn needs two bullet hits: the first swaps the cap sprite and the second removes the cap.
 * An uncapped urn marks itself hit and reports to GameController on its first hit. Every bullet
 * hit plays the hit animation and adds score one physics step later.
 */
using UnityEngine;
using System.Collections;

public class Urn : MonoBehaviour {

    [SerializeField]
    private int timeToPlayAnim;

	[SerializeField]
	private Animator anim;
	
	#region score
	
	[HideInInspector]
    public int scoreHit;
    [SerializeField]
    private int scoreHitCap;
	#endregion
	
	#region sprite
	[SerializeField]
	private SpriteRenderer urnBot;
	[SerializeField]
	private SpriteRenderer urnTop;
	[SerializeField]
	private SpriteRenderer cap;
	#endregion

	#region animationShowFruitScore
	
	
	[SerializeField]
	private Transform scoretext;
	#endregion

	private int hitCount;

	private int scoreCollectedByBullet;

	private int emptyAnimPlayCount;



	private bool urnIsHit=true;
	private bool _hasCap;

    private Vector2 centerColliderWhenHasTop = new Vector2(0, 0.36f);
	private Vector2 centerColliderWithoutTop = new Vector2(0, -0.12f);

	[SerializeField]
	private Sprite caphitSprite;
	[SerializeField]
	private ParticleSystem particle;
	
	public void InitUrn(bool itHitTask,bool hasCap){

		// A hit-task urn is tinted dark grey with its collider left on. Other urns are white, have
		// no collider and count as already hit.
		if (itHitTask) {
			urnBot.color=new Color(0.19f,0.19f,0.19f);
			urnTop.color=new Color(0.19f,0.19f,0.19f);
			urnIsHit=false;

		} else {
			urnBot.color=Color.white;
			urnTop.color=Color.white;
			collider2D.enabled=false;
		    urnIsHit = true;

		}
		if (hasCap && itHitTask) {
			(collider2D as BoxCollider2D).center = centerColliderWhenHasTop;
			cap.gameObject.SetActive(true);
			

		} else {
			cap.gameObject.SetActive(false);
			(collider2D as BoxCollider2D).center = centerColliderWithoutTop;
		}
		
		// A cap is kept only when the urn is also a hit task.
		_hasCap = hasCap && itHitTask;

	}




	/// <summary>
	/// Counts idle animation loops. After timeToPlayAnim loops it plays a special idle, number 2
	/// with a cap, otherwise 0 or 1. From then on the special idle comes every 4 loops.
	/// </summary>
	private void EmptyAnimEnd(){
		emptyAnimPlayCount++;
		if (emptyAnimPlayCount == timeToPlayAnim) {
            timeToPlayAnim = 4;
			if(_hasCap){
				anim.SetInteger("idlenum",2);
				anim.SetTrigger("play");
			}else{
				anim.SetInteger("idlenum",Random.Range(0,2));
				anim.SetTrigger("play");
			}
			emptyAnimPlayCount=0;
		}

	}

	void OnCollisionEnter2D(Collision2D other) {
		if (other.collider.CompareTag ("bullet")) {
			if(_hasCap){
				hitCount++;
				if(hitCount==1){
					cap.sprite=caphitSprite;
					
				}
				if(hitCount==2){
					cap.gameObject.SetActive(false);
					SoundController.SoundPlay("openbasket",false);
					(collider2D as BoxCollider2D).center = centerColliderWithoutTop;
				}else{
					SoundController.SoundPlay("krishka",false);
				}
				Bullet bullet = other.transform.GetComponent<Bullet>();
				// A boosted or fire bullet loses those states and returns to its normal sprite and
				// unit scale. Any other bullet moves to the "usedbullet" layer, grows by 1.3 and
				// turns half transparent. Both kinds lose half their speed.
				if(bullet!=null && (bullet.isBostIncrease || bullet.isFireBullet) ){
					if(bullet.isFireBullet) bullet.SwitchOfFire();
					
					bullet.isBostIncrease = false;
					other.rigidbody.velocity *=0.5f;
					bullet.SetSprite(Bullet.SpriteType.Normal);
					other.transform.localScale = Vector3.one;
				}else{
					other.gameObject.layer = LayerMask.NameToLayer("usedbullet");
					other.rigidbody.velocity *=0.5f;
					other.transform.localScale *=1.3f;
					other.transform.GetComponent<SpriteRenderer>().color =new Color(1,1,1,0.5f);
				}
			}else if(!urnIsHit){
				urnIsHit=true;
				urnBot.color=Color.white;
				urnTop.color=Color.white;
				GameController.runtime.IncreaseUrnHitCount();
                SoundController.SoundPlay("basket", false);
			}
			
			anim.SetTrigger("hit");
			StartCoroutine(IncreaseScore(other.transform.GetComponent<Bullet>()));
		}	
	}

	public bool UrnIsHit(){
		return urnIsHit;
	}

	public bool UrnHasCap(){return _hasCap;}

	


    public void SetCollectedScore(int val) { scoreCollectedByBullet = val; }

	public void ShowFruitScore(int val){
		particle.Play();
		GameUI.runtime.IncreaseScoreWithLable(val*GameUI.runtime.scoreMultiplier,scoretext,false);
	}

	
	private IEnumerator  IncreaseScore(Bullet bullet){
		// Waiting one physics step lets the cap change from this collision take effect. _hasCap is
		// then re-read, so the hit that removes the cap already scores scoreHit.
		yield return new WaitForFixedUpdate();
		_hasCap = cap.gameObject.activeSelf?true:false;

		int score =0;
		if(_hasCap){
			score=scoreHitCap;
		}else{
			score =scoreHit;
			// A bullet whose wasHit flag is false earns 1000 extra and the DirectUrn bonus icon.
			if(!bullet.wasHit){
                score += 1000;
                GameUI.runtime.ShowBonusIcon(SpawnIcon.IconType.DirectUrn, scoretext);
			}
		}
        SoundController.SoundPlay("basket", false);
		GameUI.runtime.IncreaseScoreWithLable(score * GameUI.runtime.scoreMultiplier,scoretext,false);
	}

	public void PlayWinAnimation(){
		// The win trigger is set only on an active urn.
		if (gameObject.activeSelf) {
			anim.SetTrigger("win");
		}
	}



}
