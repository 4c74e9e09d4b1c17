/*
 * Brings a map scene to life by starting some tree animations at random points on load and then,
 * on running timers, playing a random wind, foliage or cargo animation. Each animation array must
 * be assigned in the Inspector and must not be empty when its timer fires.
 */
using UnityEngine;

public class EffectMapController : MonoBehaviour {

    [SerializeField]
    private Animation[] windSandAnimation;
    private float windSandAnimationDelay = 0;

    [SerializeField]
    private Animation[] treeAnimation;

    [SerializeField]
    private Animation[] treeWithFoliageAnimation;
    private float treeWithFoliageDelay = 0;


    [SerializeField]
    private Animation[] cargoAnimation;
    private float cargoAnimDelay = 0;

    void Start() {
        // Runs about 40 percent of the trees: 10 trees give 4 passes, 7 trees give 3, since i is
        // compared with 2.8.
        for (var i = 0; i < treeAnimation.Length * 0.4f; i++) {
            var index = Random.Range(0, treeAnimation.Length);
            // Up to eight rerolls look for a tree that is not already enabled; if all eight land
            // on enabled trees, the last pick is restarted anyway.
            for (var j = 0; j < 8; j++) {
                if (treeAnimation[index].enabled) {
                    index = Random.Range(0, treeAnimation.Length);
                } else {
                    break;
                }
            }
            // A random start time within the clip keeps the started trees out of step with each
            // other.
            treeAnimation[index][treeAnimation[index].clip.name].time = Random.Range(0f, treeAnimation[index].clip.length);
            treeAnimation[index].enabled = true;
            treeAnimation[index].Play();
        }
    }

    void FixedUpdate() {
        windSandAnimationDelay += Time.deltaTime;
        if (windSandAnimationDelay > 7) {
            // Resetting to 0 drops any time past the threshold, so the gaps run slightly longer
            // than 7, 6 and 12 seconds.
            windSandAnimationDelay = 0;
            windSandAnimation[Random.Range(0, windSandAnimation.Length)].Play("wind_sand");
        }

        treeWithFoliageDelay += Time.deltaTime;
        if (treeWithFoliageDelay > 6) {
            treeWithFoliageDelay = 0;
            treeWithFoliageAnimation[Random.Range(0, treeWithFoliageAnimation.Length)].Play();
            // Two independent picks, which can be the same tree.
            treeWithFoliageAnimation[Random.Range(0, treeWithFoliageAnimation.Length)].Play();
        }

        cargoAnimDelay += Time.deltaTime;
        if (cargoAnimDelay > 12) {
            cargoAnimDelay = 0;
            cargoAnimation[Random.Range(0, cargoAnimation.Length)].Play();
        }

    }
}
