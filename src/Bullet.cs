/*
 * Drives one launched ball: Fire gives it a physics body and a starting velocity, the collision
 * and trigger callbacks score hits, play sounds, damage the enemy and spawn boosts, and Update
 * sends a stalled ball back to the launcher. Several counters feed the boosts: hitCount for
 * scoring obstacles, the wall flags for touching both sides, capWallCount for cap walls, and
 * static urn counters shared by all balls. The Rigidbody2D that Update and the collision code use
 * is added by Fire. Each removal path lowers the launcher's flying-ball count before it destroys
 * the object.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    /// <summary>
    /// SetSprite picks an entry of sprits by this value, from Normal at index 0 to Green at index
    /// 4, so the array needs at least five sprites.
    /// </summary>
    public enum SpriteType {
        Normal,
        Increase,
        Decrease,
        Gray,
        Green
    }
    
    [SerializeField]
    SpriteRenderer sRender;
    [SerializeField]
    GameObject particleEffect;
    [SerializeField]
    Transform Lable;

    [SerializeField]
    CircleCollider2D fireCollider;
    [SerializeField]
    CircleCollider2D collisionCollider;
    [SerializeField]
    SpriteRenderer fireSprite;
    
    [SerializeField]
    Sprite[] sprits;
    [SerializeField]
    private PhysicsMaterial2D ballMaterial;
    [SerializeField]
    private PhysicsMaterial2D ballMaterialAim;

    /// <summary>
    /// Velocity saved when TutorialPlay freezes the ball and given back when it resumes.
    /// </summary>
    Vector3 stopVelocity;

    SpriteType curentSpriteType = SpriteType.Normal; 

    Vector3 curSpeed;
    float damage;
    [SerializeField]
    float maxSpeed;
    
    /// <summary>
    /// Shared by two phases in Update: first the seconds spent nearly still, then the seconds of
    /// the spin-out animation.
    /// </summary>
    float timerToDestroyBullet = 0;
    bool destroyAnimationPlaing;
    
    #region SGЗНАЧЕНИЯ ДЛЯ СЧЁТА
    [SerializeField]
    private float scoreHitBullet;
    //Бонус за попадание зелёным бустером
    [SerializeField]
    private float scoreHitBoost;
    //используется в процентах (10% = 0.1)
    [SerializeField]
    private float percentEnemyHit;

    [SerializeField]
    private float scoreRoofHit;

    //Здесь очки зашитые
    float _hitCount = 0;
    /// <summary>
    /// BonusScore gives this many points per counted hit, so 12 hits give 60.
    /// </summary>
    float baseScoreForHit = 5;

    [HideInInspector]
    public bool isBostIncrease;
    [HideInInspector]
    public bool isBostDecrease;
    [HideInInspector]
    public bool isFireBullet;
    [HideInInspector]
    public bool wasHit = false;

    /// <summary>
    /// Setting true freezes the ball by making the body kinematic and saving its velocity, and
    /// setting false restores both. It does nothing before Fire has added the Rigidbody2D.
    /// </summary>
    public bool TutorialPlay {
        set {
            if (rigidbody2D != null) {
                if (value) {
                    stopVelocity = rigidbody2D.velocity;
                    rigidbody2D.isKinematic = true;
                }
                else {
                    rigidbody2D.isKinematic = false;
                    rigidbody2D.velocity = stopVelocity;
                }
            }
        }
    }

    float hitCount {
        get {
            return _hitCount; 
        }
        set {
            // Fires only when the count crosses 30 from below, so going from 29 to 30 spawns one
            // score boost and later increments do not. Levels at or above 10000 get no boost.
            if (_hitCount < 30 && 30 <= value) {
                Vector3 effectpos = Vector3.zero;
                if (GlobalDataKeeper.curLevel < 10000) {
                    GameController.runtime.SpaunBoost(GlobalDataKeeper.BoostType.Score_bost, ref effectpos);
                    GameUI.runtime.ShowBonusIcon(SpawnIcon.IconType.ScoreBoost, transform, effectpos);
                }   
            }
            _hitCount = value; 
        }
    }
    #endregion
	
    /// <summary>
    /// Incert velocity for start bullet
    /// </summary>
    public void Fire(Vector2 initialSpeed, float initialDamage) {
	
        // The physics material is chosen at each launch, depending on whether the launcher's aim
        // was used.
        if (Launcher.runtime.aimUsed) {
            collisionCollider.sharedMaterial = ballMaterialAim;
        }
        else {
            collisionCollider.sharedMaterial = ballMaterial;
        }

        // rigidbody2D exists only from this call on.
        gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.angularDrag = 0;
        rigidbody2D.isKinematic = false;
        collider2D.isTrigger = false;
        collider2D.enabled = true;
		rigidbody2D.velocity = initialSpeed;
        damage = initialDamage;

        // isFireBullet is read here, so SetFireBullet must come before Fire for the power sound to
        // play.
        if (isFireBullet)
            SoundController.SoundPlay("powerball", false);
        else 
            SoundController.SoundPlay("startball", false);

        // Turns on the stall check in Update.
        bulletFly = true;
    }

    public void AddDamage(float damageIncrease) {
        damage += damageIncrease;
    }

    /// <summary>
    /// Add damage in percent (0.1 - 10%) from current damage
    /// </summary>
    public void AddDamagePercent(float damageIncreasePercent) {
        // Takes a fraction, not a percent: 0.1 turns a damage of 10 into 11.
        damage *= damageIncreasePercent + 1;
    }

    public float BonusScore {
        get {
            // Five points per counted hit, so 7 hits give 35.
            return hitCount * baseScoreForHit;
        }
    }

    public int GetHitCount {
        get {
            return (int)hitCount;
        }
    }
    
    void Update () {
        if (!bulletFly)
            return;

       // A speed below about 0.71 (squared under 0.5) counts as stalled. Moving again resets the
       // timer unless the exit animation has begun, so only more than 5 seconds of unbroken stall
       // starts it.
       if (rigidbody2D.velocity.sqrMagnitude < 0.5f && !rigidbody2D.isKinematic) {
           timerToDestroyBullet += Time.deltaTime;
            if (timerToDestroyBullet > 5) {
                // Freezing the body and turning off its collider keeps the ball from colliding
                // while it spins out. The timer restarts here for the animation phase.
                destroyAnimationPlaing = true;
                rigidbody2D.isKinematic = true;
                collisionCollider.enabled = false;
                timerToDestroyBullet = 0;
            }
        } else if (!destroyAnimationPlaing) {
            timerToDestroyBullet = 0;
        }

       if (destroyAnimationPlaing) {
           // For the first second the ball spins faster and faster, turning each frame by 40 times
           // the seconds elapsed.
           if (timerToDestroyBullet < 1) {
               timerToDestroyBullet += Time.deltaTime;

               transform.Rotate(Vector3.forward * timerToDestroyBullet * 40);
           }
           else {
               // After that it glides 0.4 units per frame toward the launcher while still
               // spinning. Within about 0.32 units (squared 0.1) it is handed back as a spare ball
               // and removed.
               transform.position = Vector3.MoveTowards(transform.position, Launcher.runtime.transform.position, 0.4f);
               transform.Rotate(Vector3.forward * timerToDestroyBullet * 40);
               if ((transform.position - Launcher.runtime.transform.position).sqrMagnitude < 0.1f) {
                   Launcher.runtime.IncreaseBullet();
                   Launcher.runtime.ChangeCurFluingBulletCount(-1);
                   Destroy(gameObject);
               }
           }
       }
       
    }

    /// <summary>
    /// Acts only while the fire collider is off. It swaps the plain sprite for the fire sprite and
    /// turns on the trigger collider that OnTriggerEnter2D relies on.
    /// </summary>
    public void SetFireBullet() {
        if (!fireCollider.enabled) {
            fireCollider.enabled = true;
            fireSprite.gameObject.SetActive(true);
            sRender.enabled = false;
            isFireBullet = true;
        }
    }

    public void SetSprite(SpriteType type) {
        if (type == SpriteType.Normal) {
            sRender.sprite = sprits[0];
        }
        if (type == SpriteType.Increase) {
            sRender.sprite = sprits[1]; 
        }
        if (type == SpriteType.Decrease) {
            sRender.sprite = sprits[2];
        }
        if (type == SpriteType.Gray) {
            sRender.sprite = sprits[3];
        }
        // Green also sets bulletFly, which turns on the stall check in Update even without Fire.
        if (type == SpriteType.Green) {
            bulletFly = true;
            sRender.sprite = sprits[4];
        }
        curentSpriteType = type;
    }

    public SpriteType GetSpriteType() {
        return curentSpriteType;
    }

    /// <summary>
    /// The fire collider comes back only for a ball still marked as fire.
    /// </summary>
    public void EnableCollider() {
        collisionCollider.enabled = true;

        if (isFireBullet) {
            fireCollider.enabled = true;
        }
    }
    
    /// <summary>
    /// Undoes SetFireBullet, and acts only while the fire collider is on.
    /// </summary>
    public void SwitchOfFire() {
        if (fireCollider.enabled) {
            isFireBullet = false;
            fireCollider.enabled = false;
            fireSprite.gameObject.SetActive(false);
            sRender.enabled = true;
        }
    }
    
    void OnTriggerEnter2D(Collider2D trig) {
        // Fire balls meet obstacles through the trigger collider. Each obstacle is sent BurnGem
        // with this ball, and only obstacles reporting HasScore raise hitCount.
        if (isFireBullet && trig.gameObject.layer == LayerMask.NameToLayer("obstacles")) {
            trig.SendMessage("BurnGem", this, SendMessageOptions.DontRequireReceiver);
            BaseObstacles obs = trig.transform.GetComponent<BaseObstacles>();
            if (obs != null && obs.HasScore) {
                hitCount++;
            }
        }
    }
    
    bool hitTop;

    bool hitLeftWall;
    bool hitRigthWall;

    /// <summary>
    /// Static, so a run of urn hits is counted across all balls and tied to the urn's instance id.
    /// </summary>
    static int urnCountHit;
    static int instanceIdUrn;
    public bool isScoreBost;

    bool bulletFly;

    /// <summary>
    /// Counts this ball's cap-wall hits; every fifth one spawns an increase-ball boost.
    /// </summary>
    int capWallCount;

    void OnCollisionEnter2D(Collision2D coll) {

        Vector3 effectpos = Vector3.zero;
        // wasHit marks any contact except one with an urn.
        if (!coll.gameObject.CompareTag("urn")) {
            wasHit = true;
        }
        BaseObstacles bo = coll.transform.GetComponent<BaseObstacles>();
        // A positive bounce on the obstacle scales the velocity, so a bounce of 1.5 turns speed 4
        // into 6. Zero or a negative value leaves it unchanged.
        if (bo != null) {
            float bounces = bo.bounce;
            if (bounces > 0) {
                rigidbody2D.velocity *= (bounces);
            }
        }

        if (LayerMask.LayerToName(coll.gameObject.layer) == "obstacles")
            if (!coll.gameObject.CompareTag("leftwall") && !coll.gameObject.CompareTag("rigthwall") && !coll.gameObject.CompareTag("roof")) {
                string soundItemName = "deleteitem";
                // Random.Range with ints leaves out the upper bound, so one of five sounds, with
                // suffixes 1 to 5, plays.
                int soundItemRandCount = Random.Range(1, 6);
                SoundController.SoundPlay(soundItemName + soundItemRandCount.ToString(), false);
            }

        Vector2 velosity = rigidbody2D.velocity;
        // A speed above 10 (squared over 100) is clamped back to 10, and this also applies right
        // after a bounce boost.
        if (velosity.sqrMagnitude > 100) {
            rigidbody2D.velocity = Vector2.ClampMagnitude(rigidbody2D.velocity, 10);
        }
        
        if (coll == null) return;

        if (coll.gameObject.layer == 14) {
            SoundController.SoundPlay("atlet", false);
        }

        if (coll.gameObject.CompareTag("bullet")) {
            GameUI.runtime.IncreaseScoreWithLable(scoreHitBullet, Lable);
        }

        if (coll.gameObject.CompareTag("boost")) {
            GameUI.runtime.IncreaseScoreWithLable(scoreHitBoost, Lable);
        }

        if (coll.gameObject.CompareTag("roof")) {
            hitTop = true;
            SoundController.SoundPlay("stena", false);
            GameUI.runtime.IncreaseScoreWithLable(scoreRoofHit, Lable);
            GameUI.runtime.ShowBonusIcon(SpawnIcon.IconType.Roof, transform);
        }

        if (coll.gameObject.CompareTag("leftwall")) {
            SoundController.SoundPlay("stena", false);
            hitLeftWall = true;
        }

        if (coll.gameObject.CompareTag("rigthwall")) {
            SoundController.SoundPlay("stena", false);
            hitRigthWall = true;
        }

        // Once the ball has touched both side walls, in any order and over any number of
        // collisions, a double-ball boost spawns. All three flags are then reset so this can
        // happen again.
        if (hitLeftWall && hitRigthWall && GlobalDataKeeper.curLevel < 10000) {
            GameController.runtime.SpaunBoost(GlobalDataKeeper.BoostType.Double_ball_bost, ref effectpos);
            GameUI.runtime.ShowBonusIcon(SpawnIcon.IconType.DoubleBall, transform, effectpos);
            
            hitTop = hitLeftWall = hitRigthWall = false;
        }

        if (coll.gameObject.CompareTag("capWall")) {
            capWallCount++;
            if (capWallCount >= 5) {
                if (GlobalDataKeeper.curLevel < 10000) {
                    GameController.runtime.SpaunBoost(GlobalDataKeeper.BoostType.Increase_ball_bost, ref effectpos);
                    GameUI.runtime.ShowBonusIcon(SpawnIcon.IconType.IncreaseBall, transform, effectpos);
                }
                capWallCount = 0;
            }

            SoundController.SoundPlay("rickoshet", false);
        }

        //Влияет на жизнь босса
        if (coll.gameObject.CompareTag("enemy"))
        {
            // Fire balls and increase-boost balls deal 2 damage and others deal 1. The ball is
            // destroyed after any enemy hit.
            if (isFireBullet || isBostIncrease)
                coll.transform.GetComponent<Enemy>().Damage(2, transform.position);
            else 
                coll.transform.GetComponent<Enemy>().Damage(1, transform.position);
            SoundController.SoundPlay("hitboss", false);
            DestroyBullet();
        }

        Urn urn;
        if (coll.gameObject.CompareTag("urn"))
        {
            urn = coll.gameObject.GetComponent<Urn>();
            // Only uncapped urns count and use up the ball; a capped urn leaves the ball bouncing.
            if (!urn.UrnHasCap()) {
                // A hit on the same urn as the last one adds to the run, and a different urn
                // restarts it at 1. The fifth hit in a row during a cap mission spawns an open-urn
                // boost and clears the count.
                if (instanceIdUrn == urn.GetInstanceID()) {
                    urnCountHit++;
                }
                else {
                    instanceIdUrn = urn.GetInstanceID();
                    urnCountHit = 1;
                }

                if (urnCountHit == 5 && GameController.runtime.levelSetting.isCapMission) {
                    urnCountHit = 0;

                    if (GlobalDataKeeper.curLevel < 10000) {
                        GameController.runtime.SpaunBoost(GlobalDataKeeper.BoostType.Open_urn_bost, ref effectpos);
                        GameUI.runtime.ShowBonusIcon(SpawnIcon.IconType.OpenUrn, transform, effectpos);
                    }
                }                 
                DestroyBullet();
            }
        }

        if (coll.gameObject.CompareTag("floor")) {
            DestroyBullet();
        }
    }

    /// <summary>
    /// Lets other code raise hitCount, so the 30-hit boost rule in the setter applies here as well.
    /// </summary>
    public void IncreaseHitScoreCount() {
        hitCount++;
    }

    /// <summary>
    /// Lowers the launcher's flying count without giving a spare ball back, unlike the stall path
    /// in Update.
    /// </summary>
    void DestroyBullet() {
        Launcher.runtime.ChangeCurFluingBulletCount(-1);
        Destroy(gameObject);
    }

    /// <summary>
    /// particleEffect is destroyed together with the ball.
    /// </summary>
    void OnDestroy() {
        if (particleEffect != null) 
            Destroy(particleEffect);
    }
}
