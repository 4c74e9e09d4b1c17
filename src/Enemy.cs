/*
 * Runs a boss that paces from side to side and takes damage from balls. Start loads its health
 * from the level settings, FixedUpdate walks it between local x of -4 and 4, and Damage lowers
 * health, updates the UI, and either plays a hit reaction or kills it. canMove links these steps:
 * a hit stops movement until AnimationEnd is called.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    [SerializeField]
    Animator anim;
    
    [SerializeField]
    Material material;
    [HideInInspector]
    public float health;
    [SerializeField]
    Texture normTexture;
    [SerializeField]
    Texture whiteTexture;
    [SerializeField]
    private Transform monster_dead_glow;
    bool canMove = true;

    public GameController.EnemyType curEnemyType = GameController.EnemyType.spider;

    public Transform fallowPoint;

    float waitTime = 2;

    Vector3 direction = Vector3.right;

    private void Start() {
        if (GameController.runtime != null) {
            health = GameController.runtime.levelSetting.enemyHealth;
        }
        SetNormalTexture();
    }

    void FixedUpdate() {
        if (canMove) {
            // At each edge the boss turns, flips its scale, plays idle, and then waits until
            // waitTime passes 1.4 seconds. It moves at about one unit per second.
            if (waitTime > 1.4f) {
                if (transform.localPosition.x > 4) {
                    direction = Vector3.left;
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
                    anim.SetTrigger("idle");
                    waitTime = 0;
                }
                else if (transform.localPosition.x < -4) {
                    direction = Vector3.right;
                    transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
                    anim.SetTrigger("idle");
                    waitTime = 0;
                }
                transform.Translate(direction * Time.deltaTime);
            } else {
                waitTime += Time.deltaTime;
            }
        }
    }

    public void Damage(float damage, Vector3 pos) {
        health -= damage;
        GameUI.runtime.SetEnemyHealth(health);

        // Death clamps health to 0, disables the collider so no more balls hit it, and tells the
        // game controller.
        if (health <= 0) {

            canMove = false;
            anim.SetTrigger("die");
            health = 0;
            collider2D.enabled = false;
            SoundController.SoundPlay("bossdone", false);
            SetNormalTexture();
            Instantiate(monster_dead_glow, pos, Quaternion.identity);
            GameController.runtime.EnemyIsDead();

        } else if (canMove) {
            canMove = false;
            anim.SetTrigger("hit");
        }
    }

    void SetWhiteTexture() {
        material.mainTexture = whiteTexture;
    }
    
    void SetNormalTexture() {
        material.mainTexture = normTexture;
    }

    public void AnimationEnd() {
        canMove = true;
    }
    
    public void DeathAnimationEnd() {
    }
}
