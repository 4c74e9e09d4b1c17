using UnityEngine;
using System.Collections;

/// <summary>
/// класс пушкии
/// </summary>
public class Launcher : MonoBehaviour {

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; a later Launcher destroys the previous one's
	/// GameObject so only one instance is reachable.
	/// </summary>
	public static Launcher runtime;

    /// <summary>
    /// использовал ли пользователь прицел за вход на текущий этап
    /// </summary>
    [HideInInspector]
    public bool aimUsed;
	#region inspector var

	/// <summary>
	/// префаб снаряда заргаемый в инспекторе
	/// </summary>
	public Transform bulletPrefab;

	/// <summary>
	/// позиция где создается новый снаряд.по этой позиции создается bulletPrefab.
	/// У префаба должен быть компонент rigidbody2D
	/// </summary>
	public Transform bulletInstantiatePosition;
	/// <summary>
	/// Камера.нужна для того, чтобы расчитывать цель поворота пушки.в данный момент не используется
	/// </summary>
	public Camera camera;
	/// <summary>
	/// аниматор пушки.нужен чтобы запускать анимацию пушки
	/// </summary>
	[SerializeField]
	private Animator anim;
	#endregion


	#region move bullet
	/// <summary>
	/// die Geschwindigkeit von rigidbody2D des Geschosses.
	/// </summary>
	public float initialSpeed = 50f;

	/// <summary>
	/// der Schaden des Geschosses
	/// </summary>
	private float initialDamage=1f;
	#endregion

	#region bullet Count and bullet limit

	/// <summary>
	/// kapazität des pusches,gibt wieviel kugeln maximal vor dem Screen schwebn können gleichzeitig.
	/// </summary>
	private int bulletsCountAtOneTime = 3;
	/// <summary>
	/// bulletCount. wie viel schuß hat derspieler noch
	/// </summary>
	[HideInInspector]
	public int bulletsCount;
	/// <summary>
	/// wie viel schuße sind gleichzeitig vor dem Sceen gerade
	/// </summary>
	[HideInInspector]
	public int curBulletsCountAtOneTime;
	/// <summary>
	/// ist die animation am ende?aktueller flirender schuß wurde bereits als null getappt aber noch explodiert
	/// nur wichtig für die unkontrolliertes schußesessionsende.
	/// </summary>
	[HideInInspector]
	public bool animationEndBulletPlay;
	#endregion

	#region ghostBullet
	/// <summary>
	/// ghost bullet ist die linien vor die schußkugel.dieses dient als hilfe um zu sehen welche richtung der aktu schuß haben wird
	/// </summary>
	[SerializeField]
	private GhostBullet ghostBullet;
	
	/// <summary>
	/// der aktuelle schuß,das wird in CreateBullet instanziert
	/// </summary>
	private Transform curBullet;
	#endregion

	#region canon Picture
	/// <summary>
	/// ist die scrait canon.welche kugel ruth ist und es ist der pfeil welche canon er visiert
	/// </summary>
	[SerializeField]
	private SpriteRenderer canonPicture;

	/// <summary>
	/// es sind die sprite von canon.welche kugel ruth ist und es ist der pfeil.hier  wird der pfeil geändert,wenn sich diese kugeln ändern.
	/// erste bild ist die normale kugel,zweite ist die feuerkugeln,dritte ist für das zielen
	/// </summary>
	[SerializeField]
	private Sprite[] canonsPicture;
	#endregion

	/// <summary>
	/// um wie viel Y muss die kamera hinabgefahren werden damit die pushke immer in der mitte des Screens stehen
	/// </summary>
	public float camYMinus;
	/// <summary>
	/// Max-Wert der Posistion auf der Y Achse wo die Launcher kann schießen wärend wisieren des Geschosses am Touchscreen
	/// </summary>
	public float maxY;

	/// <summary>
	/// не используется
	/// </summary>
	public float minY;

	/// <summary>
	/// maximale Länge des Zielvektors
	/// </summary>
	public float magnitude;
	public float modXMinMAx;
	private bool mouseDown;

	/// <summary>
	/// bestimmt, ob der Launcher schießen kann.
	/// </summary>
	private bool _canShot=true;
	[HideInInspector]
	public bool canShot{
		get{
			return _canShot;
		}
		set{
			_canShot=value;
			if(!value)
				ghostBullet.HideAim();
		}
	}
	private bool bulletFired;

	/// <summary>
	/// zielpoint der kugel
	/// </summary>
	public Vector2 goalPosition;

	/// <summary>
	/// richtung des schusses, wird im Update gesetzt.
	/// </summary>
	Vector2 speed;

	float prewAngle;

    float timeForTouch;

	private int aimBulletCount;
    bool canEndMision;
	/// <summary>
	/// Outside play mode the component disables itself before touching runtime, so editor instances
	/// never replace the live launcher.
	/// </summary>
	private void Awake(){
		if(!GenWindow.isPlayMode) {
			enabled=false;
			return;
		}
		
		if (runtime != null)
			DestroyImmediate (runtime.gameObject);
	    aimUsed = false;
		runtime = this;
        // Aim starts at the screen centre in pixels; touch deltas move it from there.
        goalPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);

		
	}

	/// <summary>
	/// Start runs after Awake, so GameController.runtime and GameUI.runtime must exist by now; the
	/// first bullet is created before damage is read, which is fine because damage is only passed
	/// at Fire time.
	/// </summary>
	void Start () {
		bulletsCount = GameController.runtime.levelSetting.ballCount;
		InitCountLBL();
		CreateBullet();
		initialDamage = GameController.runtime.levelSetting.ballDamage;
		canonPicture.sprite = canonsPicture [0];

	}

	/// <summary>
	/// creates a bullet at the position "bulletInstantiatePfosition".
	/// a prefab is used which is saved in inspector in a field "bulletPrefab"
	/// </summary>
	public void CreateBullet(){
		curBullet = Instantiate (bulletPrefab) as Transform;
		curBullet.parent = transform;
		curBullet.localScale = bulletPrefab.localScale;
		curBullet.localPosition = bulletInstantiatePosition.localPosition;
		curBullet.rotation = bulletInstantiatePosition.rotation;
        
        // The waiting bullet sits inside the cannon, so its collider stays off until Bullet.Fire
        // handles it.
        curBullet.collider2D.enabled = false;
        
	}

	/// <summary>
	/// destroys the current bullet
	/// </summary>
	public void DestoyBullet() {
		if (curBullet != null) {
			Destroy (curBullet.gameObject);
		}
	}

	/// <summary>
	/// fires a bullet in diretion of speed.speed means the ditrections of shooting
	/// </summary>
	public void FireBullet(){
	    // Refreshed on every shot so that Update also stops aiming once the mission can end.
	    canEndMision = GameController.runtime.CanEndMision();
        if (bulletsCount == 0 || canEndMision || curBulletsCountAtOneTime >= bulletsCountAtOneTime)
        {
			ghostBullet.HideAim();
			bulletFired=false;
			return;
        }
        else
        {
			ChangeCurFluingBulletCount(1);
			anim.SetTrigger("shot");
		bulletFired=true;
		// Reparenting to the cannon's parent lets the fired ball stop rotating with the cannon.
		curBullet.parent = transform.parent;
		curBullet.GetComponent <Bullet>().Fire(speed*initialSpeed,initialDamage);

		if(curBullet.GetComponent<Bullet>().isFireBullet){
			canonPicture.sprite=canonsPicture[0];
		}
		// use aim to "ansehen" welche urne werden getroffen
		if (aimUsed) {
			canonPicture.sprite=canonsPicture[2];
            // Aim lasts for three shots after UseAim; the third shot turns it off.
            if (++aimBulletCount >= 3) //if we have already used aim 3 time we should deactivate it 
            {
                DisableAim();
            }
        }
			// Cleared so UseFireBullet and CurBulletIsFireBullet see no bullet until the caller
			// runs CreateBullet.
			curBullet = null;
        ChangeBulletCount(-1);
		}
	}





	/// <summary>
	/// use fire bullet is an item that would like to use when the player has a fire bullet icon.
	/// the current bullet gets the fire bullet status or loses it
	/// </summary>
	/// <param name="isFire">If set to <c>true</c> is fire.</param>
	public void UseFireBullet(bool isFire){
		if (curBullet != null) {
			if(isFire){
				canonPicture.sprite=canonsPicture[1];
				curBullet.GetComponent <Bullet>().SetFireBullet();
			}else{
				canonPicture.sprite=canonsPicture[0];
				curBullet.GetComponent <Bullet>().SwitchOfFire();
			}
		}
	}
	

	public bool CurBulletIsFireBullet {
		get {
			// With no bullet loaded this reports true, which callers see as "fire already active".
			if(curBullet==null)return true;
			return curBullet.GetComponent <Bullet>().isFireBullet;
		}
	}

	public void UseAim(){
		aimUsed = true;
        aimBulletCount = 0;
		canonPicture.sprite = canonsPicture [2];
		ghostBullet.SetAimSprite (true);
	}
    /// <summary>
    /// helfer methode zur deaktivierung des aims
    /// </summary>
    private void DisableAim()
    {
        aimUsed = false;
        canonPicture.sprite = canonsPicture[0];
        ghostBullet.SetAimSprite(false);
        ghostBullet.HideAim();
    }

	public bool HasBulletOnField(){
		if (curBulletsCountAtOneTime == 0) {
			return false;
		}else return true;
	}

	void Update () {
		
		// Nothing moves while paused, while the end-of-session animation plays, or while the game
		// disallows movement.
		if (Time.timeScale == 0 || animationEndBulletPlay || !GameController.canMoving)
			return;
		// Aim only follows the finger after it has been held 0.3 s; shorter touches count as taps
		// that fire.
		if(Input.touchCount > 0 && timeForTouch > 0.3f)
	    { 
		    Touch touch = Input.GetTouch(0);
            // Horizontal drag is doubled for faster sideways aiming; e.g. a delta of 10 px moves
            // the goal 20 px in x but only 10 px in y.
            float x = goalPosition.x + 2 *touch.deltaPosition.x;
            float y = goalPosition.y + touch.deltaPosition.y;
            if (0 > x)
                x = 0;
            else if (x > Screen.width)
                x = Screen.width;
            if (0 > y)
                y = 0;
            else if (y > Screen.height)
                y = Screen.height;
            goalPosition = new Vector2(x, y);
		}
        
        float gX = Camera.main.ScreenToWorldPoint(goalPosition).x - transform.position.x;
        // Vertical distance is measured downward from the cannon and clamped at 0, so a goal above
        // the cannon gives gX/0 and Atan returns ±90°.
        float gY = -1*(Camera.main.ScreenToWorldPoint(goalPosition).y - transform.position.y);
        if (gY < 0) gY = 0;
        float targetAngle = (180/Mathf.PI)*Mathf.Atan(gX/gY);
        if (Mathf.Abs(targetAngle) < 90)
        {
            transform.rotation = Quaternion.Euler(0, 0, targetAngle);
        }
        else
        {
            // Clamps rotation to a straight sideways position when the angle reaches ±90.
            transform.rotation = Quaternion.Euler(0, 0, targetAngle > 0 ? 90 : -90);
        }

        Vector2 ghostspeed = Camera.main.ScreenToWorldPoint(goalPosition) - transform.position;

        // Aim vector is capped at length magnitude, then each axis is clamped further by
        // modXMinMAx and maxY.
        if (ghostspeed.sqrMagnitude > magnitude * magnitude)
        {
            ghostspeed = ghostspeed.normalized * magnitude;
        }
        // Rotation still updates when shooting is blocked; only the aim line and firing are
        // skipped.
        if (!canShot || curBulletsCountAtOneTime == bulletsCountAtOneTime ||bulletsCount==0 || canEndMision)
        {
            return;
        }       

        if (Mathf.Abs(ghostspeed.x) > modXMinMAx)
        {
            ghostspeed =new Vector2((ghostspeed.x > 0 ? modXMinMAx : - 1 * modXMinMAx ),ghostspeed.y);
        }
        if (ghostspeed.y > maxY)
        {
            ghostspeed = new Vector2(ghostspeed.x, maxY);
        }

		if(Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                timeForTouch = 0;
            }

            // The aim line is redrawn only on a held drag whose direction changed, to avoid
            // refiring the ghost each frame.
            if (speed != ghostspeed && touch.phase == TouchPhase.Moved && timeForTouch > 0.3f)
            {
                this.speed = ghostspeed;
                DrawAim(speed);
            }
            timeForTouch += Time.deltaTime;

            if (touch.phase == TouchPhase.Ended)
            {
				// A touch released before 0.3 s fires, unless NGUI reports it over an object
				// tagged "btns".
				if(timeForTouch<0.3f){
				if(UICamera.hoveredObject==null || 
				   (UICamera.hoveredObject!=null && !UICamera.hoveredObject.CompareTag("btns") )){
						// The shot goes where the cannon points, also before a held drag first drew the aim.
						speed = ghostspeed;
						FireBullet();
						// A new bullet is loaded only when the shot actually left; a refused shot
						// keeps the current one.
						if(bulletFired) CreateBullet();
						
					}
				}
                timeForTouch = 0;  
            
                    }
		}
		 
	}
	
	void DrawAim(Vector2 ghostspeed){
		ghostBullet.Fire(ghostspeed*initialSpeed);
	}

	/// <summary>
	/// helfer-methode für andere Methode
	/// changes the bullet count to value addCount.
	/// the integer value typ increase/decrease will be decided addCount
	/// </summary>
	/// <param name="addCount">Add count.</param>
	private void ChangeBulletCount(int addCount){
		// No lower bound: negative counts pass through; the aim is hidden only when the count hits
		// exactly 0.
		bulletsCount += (addCount);
		if(bulletsCount==0) ghostBullet.HideAim(); 
		InitCountLBL ();
	}

	/// <summary>
	/// increases the bullet count by 1 and reinit the lbl "Bullets"
	/// </summary>
	public void IncreaseBullet(){
		ChangeBulletCount (1);
	}

	/// <summary>
	/// increases the bullet count by count and reinit the lbl "Bullets"
	/// </summary>
	public void IncreaseBullet(int count){
	    ChangeBulletCount (count);
	}

	/// <summary>
	/// changes the count of bullets that are flying on the screen at the same time
	/// </summary>
	/// <param name="addCount">Add count.</param>
	/// <returns><c>true</c> if this instance can instantiate bullet; otherwise, <c>false</c>.</returns>
	public bool ChangeCurFluingBulletCount(int addCount){
	    canEndMision = GameController.runtime.CanEndMision();

        // Over capacity the counter still increases but returns false so the caller knows no slot
        // was free.
        if (curBulletsCountAtOneTime + addCount > bulletsCountAtOneTime)
        {
            curBulletsCountAtOneTime += addCount;
            ghostBullet.HideAim();
            return false;
        }
        else
        {
            curBulletsCountAtOneTime += addCount;
            if(curBulletsCountAtOneTime == bulletsCountAtOneTime){
                ghostBullet.HideAim();
            }
            // Decrements are clamped at zero so extra "bullet gone" calls cannot underflow the
            // counter.
            if (curBulletsCountAtOneTime < 0 ) curBulletsCountAtOneTime = 0;

            if(curBulletsCountAtOneTime == bulletsCountAtOneTime) {
                ghostBullet.HideAim();
            }


            // With no balls left and none flying, the level result is checked after a 1.3 s delay
            // so last hits can score.
            if (bulletsCount == 0 && curBulletsCountAtOneTime == 0)
            {
                StartCoroutine(WaitAndCheckLevelTask());
            }
            return true;
        }
	}

    private IEnumerator WaitAndCheckLevelTask()
    {
        yield return new WaitForSeconds(1.3f);
        GameController.runtime.CheckLevelTask();
    }

	/// <summary>
	/// sets the time the bullet count.update the lbl of the count of bullet
	/// </summary>
	void  InitCountLBL(){
		GameUI.runtime.SetBulletCount(bulletsCount);
	}
	/// <summary>
	/// Gets the current count of bullets from the pushku.
	/// shown in ui
	/// </summary>
	/// <returns>The current bullet count</returns>
	public int GetBulletCount(){
		return bulletsCount;

	}

	void OnDestroy(){
		runtime = null;
	}


}
