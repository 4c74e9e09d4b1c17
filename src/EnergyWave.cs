/*
 * Stays hidden until StartWave shows it and plays its animation. While active it destroys each
 * antibost-tagged object it touches, and AnimationEnd hides it again.
 */
using UnityEngine;

public class EnergyWave : MonoBehaviour {

    [SerializeField]
    Animation anim;

    void Start() {
        gameObject.SetActive(false);
    }

    public void StartWave() {
        gameObject.SetActive(true);
        anim.Play("EnergyWave");
    }

    void OnTriggerEnter2D(Collider2D trig) {
        if (trig.gameObject.CompareTag("antibost")) {
            Destroy(trig.gameObject);
        }
    }

    void AnimationEnd() {
        gameObject.SetActive(false);
    }

}
