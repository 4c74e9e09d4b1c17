/*
 * Bullet hits on alarm gems toggle every alarm gem at once. Each gem subscribes WasHit to one
 * static event in Start and unsubscribes in OnDestroy. A bullet striking any gem raises that
 * event, so all live gems flip state together. An off gem has its collider disabled, so it cannot
 * be struck itself until another gem's hit switches it back on.
 */
using UnityEngine;

public class AlarmGem : BaseObstacles {
	public bool isOn;

	private bool _ison;

	public delegate  void DelegateAlarm();
	public static event DelegateAlarm event_hit;
	// Use this for initialization
	void Start () {
		// Sets the starting state and its animation; later changes go only through WasHit.
		_ison = isOn;
		if(_ison){
			anim.SetTrigger("son");
		}
		else{
			anim.SetTrigger("sof");
		}

		event_hit += WasHit;
		if(!GenWindow.isPlayMode){			
			collider2D.enabled = true;
		}
	}

	/// <summary>
	/// Replaces the base scoring entirely: a hit here plays a sound and raises the shared toggle
	/// event, and adds no score or hit count.
	/// </summary>
	protected override void OnCollisionEnter2D(Collision2D other) {
		if(other.collider.CompareTag("bullet")){
			SoundController.SoundPlay("mehan");
			if(event_hit != null){
				event_hit();
			}
		}
	}

	private void WasHit(){
		if (_ison) {
			_ison = false;
			this.collider2D.enabled = false;
			anim.SetTrigger("of");
		}
		else{
			_ison = true;
			this.collider2D.enabled = true;
			anim.SetTrigger("on");
		}
	}
	
	/// <summary>
	/// Left empty so that BurnGem calls neither score this gem nor advance its hit count.
	/// </summary>
	protected override void BurnGem(Bullet bullet){

	}

	void OnDestroy(){
		event_hit -= WasHit;
	}
}
