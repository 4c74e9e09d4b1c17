/*
 * Draws the aiming preview as a row of dots. Fire plots the dots along a parabola from the launch
 * speed, and CheckAimForTrigger cuts the row at the first dot that lies on an obstacle; with
 * aiming on, this object's own body is released there as a ghost ball. Its collisions either make
 * FixedUpdate trail dots behind it or let ContinueAim plot a new parabola from the bounce. The
 * steps share triggerPoint, which is the index of the cut, and collisionCount, which is limited to
 * 3. ReturnGhost parks the body at its parent's origin.
 */
using UnityEngine;

public class GhostBullet : MonoBehaviour {
    [SerializeField]
    private Sprite blueSprite;
    [SerializeField]
    private Sprite greenSprite;
    [SerializeField]
    private AimPoint[] aimSprits;

    private Vector2 initSpeed;
    Vector2 speedAfterCollision;
    float angularvelocity;

    int collisionCount;

    bool fallowGhost = false;

    Vector3 posWhenHit;

    float scaleFactor = 1f;

    int triggerPoint = -1;

    private void Awake() {
        for(int i = 0; i < aimSprits.Length; i++){
            aimSprits[i].gameObject.name = i.ToString();
        }
    }

    public void Fire(Vector2 initialSpeed) {
        initSpeed = initialSpeed;
        // Faster shots start with larger dots: speed 10 gives 1 + 0.01 × 100 = 2. Without aiming,
        // each later dot shrinks by 0.025.
        scaleFactor = 1f + 0.01f * initSpeed.sqrMagnitude;
        collisionCount = 0;
        CreatePatch();
    }

    public void HideAim() {
        for (int i = 0; i < aimSprits.Length; i++) {
            fallowGhost = false;
            ReturnGhost();
            aimSprits[i].sprite.enabled = false;
        }
    }

    public void SetAimSprite(bool isOn) {
        Sprite sprite = null;
        if (isOn) { sprite = greenSprite; } else { sprite = blueSprite; }
        for (int i = 0; i < aimSprits.Length; i++) {
            aimSprits[i].SetSprite(sprite);
        }

    }

    void FixedUpdate() {
        if (fallowGhost) {
            // Each physics step places the next dot on the ghost and moves on, so trailed dots lie
            // 2.5 times farther apart than plotted ones. When the next two predicted dots hold no
            // obstacle, the rest of the row is plotted from the ghost's current state.
            if (triggerPoint < aimSprits.Length && triggerPoint >= 0 && collisionCount < 3){
				
                aimSprits[triggerPoint].transform.position = transform.position;
                triggerPoint++;
				
                if (!CheckNextToPoints()){
                    fallowGhost = false;
                    speedAfterCollision = rigidbody2D.velocity;
                    posWhenHit = transform.position;
                    ReturnGhost();
                    ContinueAim();
                }
			}else{
				fallowGhost = false;
				ReturnGhost();
			}
        }
    }

    void CreatePatch() {
        // Without aiming only the first 30 dots are used, so the array must hold at least 30.
        for (var i = 0; i < (Launcher.runtime.aimUsed ? aimSprits.Length : 30); i++) {
            // There are 2.5 dots per physics step, so a 0.02 s step gives a dt of 0.008 s. The
            // term (i²+i)/2 × g × dt² matches updating velocity before position at each step, so
            // dot 3 carries 6 × g × dt².
            float dt = Time.fixedDeltaTime / 2.5f;
            Vector3 step = initSpeed * dt;
            Vector3 gravityStep = Physics.gravity * dt * dt;
            aimSprits[i].transform.position = aimSprits[0].transform.parent.position + i * step + (i * i + i) * gravityStep / 2;
            aimSprits[i].transform.position = new Vector3(aimSprits[i].transform.position.x, aimSprits[i].transform.position.y, 1);
            if (!Launcher.runtime.aimUsed)
                aimSprits[i].sprite.transform.localScale = new Vector3(scaleFactor - i * 0.025f, scaleFactor - i * 0.025f, 1);
            else
                aimSprits[i].sprite.transform.localScale = Vector3.one;
        }

        triggerPoint = -1;
        // A new preview may stop at the obstacle that stopped the last one.
        AimPoint.obstacles_prew = null;
        CheckAimForTrigger();

    }

    void CheckAimForTrigger() {
        for (var i = 0; i < (Launcher.runtime.aimUsed ? aimSprits.Length : 30); i++)
        {
            bool isCollectItem = false;
            // Skipping the current triggerPoint keeps a continued preview from stopping at the dot
            // it starts from. The first hit hides that dot and every dot after it.
            if (triggerPoint != i && aimSprits[i].HasObstacles(ref isCollectItem)) {
                triggerPoint = i;
                for (int count = i; count < (Launcher.runtime.aimUsed ? aimSprits.Length : 30); count++) {
                    aimSprits[count].sprite.enabled = false;
                }

                Vector2 velocityAimPoint = Vector2.zero;
                if (i > 2) {
                    // The velocity is estimated from the two points before the hit, which lie one
                    // preview step (a physics step divided by 2.5) apart; with i of 2 or less it stays zero.
                    velocityAimPoint = (aimSprits[i - 1].transform.position - aimSprits[i - 2].transform.position) / (Time.fixedDeltaTime / 2.5f);
                }
                // A hit on the first point has no point before it to start the ghost ball from.
                if (Launcher.runtime.aimUsed && !isCollectItem && i > 0) {
                    // The ghost starts from the last free dot with the estimated velocity, unless
                    // the hit dot is on a collectible.
                    transform.position = aimSprits[i - 1].transform.position;
                    rigidbody2D.isKinematic = false;
                    rigidbody2D.velocity = velocityAimPoint;
                }
                break;
            }

            // With aiming, dots farther than about 12.6 units (squared 160) from the origin stay
            // hidden; without aiming the limit is 4 units.
            if ((aimSprits[0].transform.parent.position - aimSprits[i].transform.position).sqrMagnitude > (Launcher.runtime.aimUsed ? 160f : 16f))
            {
                aimSprits[i].sprite.enabled = false;
            }
            else
            {
                aimSprits[i].sprite.enabled = true;
            }
        }
    }

    void ContinueAim() {
        // Nothing continues without a cut or after three collisions.
        if (triggerPoint == -1 || collisionCount >= 3)
            return;

        for (var i = triggerPoint; i < aimSprits.Length; i++) {
            float dt = Time.fixedDeltaTime / 2.5f;
            Vector3 step = speedAfterCollision * dt;
            Vector3 gravityStep = Physics.gravity * dt * dt;
            // Uses the same parabola as CreatePatch, restarted at the bounce point and counted
            // from triggerPoint.
            aimSprits[i].transform.position = posWhenHit + (i - triggerPoint) * step + ((i - triggerPoint) * (i - triggerPoint) + (i - triggerPoint)) * gravityStep / 2;
            aimSprits[i].sprite.enabled = true;
        }
        CheckAimForTrigger();
    }

    void OnCollisionEnter2D(Collision2D coll) {
        collisionCount += 1;

        // Bounce scaling and the clamp to speed 10 follow the same rules that Bullet applies.
        if (coll.transform.GetComponent<BaseObstacles>() != null) {
            float bounces = coll.transform.GetComponent<BaseObstacles>().bounce;
            if (bounces > 0) {
                rigidbody2D.velocity *= (bounces);
            }
        }

        Vector2 velosity = rigidbody2D.velocity;
        if (velosity.sqrMagnitude > 100) {
            rigidbody2D.velocity = Vector2.ClampMagnitude(rigidbody2D.velocity, 10);
        }


        // While the ghost is already being trailed, later collisions only add to the count.
        // Otherwise the post-bounce state is saved, and the ghost keeps going only if an obstacle
        // lies within the next two dots.
        if (!fallowGhost) {
            speedAfterCollision = rigidbody2D.velocity;
            posWhenHit = transform.position;

            if (CheckNextToPoints()) {
                fallowGhost = true;
            } else {
                ReturnGhost();
                ContinueAim();
            }
        }
    }

    bool CheckNextToPoints() {
        // Needs three dots past the cut. As it checks dots triggerPoint+1 and +2, it moves them to
        // positions predicted from the ghost's current velocity.
        if (triggerPoint == -1 || triggerPoint + 3 >= aimSprits.Length)
            return false;

        for (var i = triggerPoint + 1; i < triggerPoint + 3; i++) {
            bool isCollectItem = false;
            float dt = Time.fixedDeltaTime / 2.5f;
            Vector3 step = rigidbody2D.velocity * dt;
            Vector3 gravityStep = Physics.gravity * dt * dt;
            aimSprits[i].transform.position = transform.position + (i - triggerPoint) * step + ((i - triggerPoint) * (i - triggerPoint) + (i - triggerPoint)) * gravityStep / 2;
            if (aimSprits[i].HasObstacles(ref isCollectItem)) {
                return true;
            }
        }
        return false;
    }

    void ReturnGhost() {
        rigidbody2D.velocity = Vector3.zero;
        rigidbody2D.isKinematic = true;
        transform.localPosition = Vector3.zero;
    }
}
