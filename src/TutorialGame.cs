/*
 * Runs a step-by-step tutorial overlay by walking parallel arrays of chapter animators and
 * localization keys with one index, showing one chapter at a time while GameController.canMoving
 * keeps the player frozen. For some tutorial numbers, the first chapter hands control to the
 * player through a callback on Bosts.BostHit, and the overlay comes back and advances once the
 * expected boost type is hit. OnDestroy undoes the callback, the bullets' tutorial flag, the moved
 * enemy and the movement lock.
 */
using UnityEngine;

public class TutorialGame : MonoBehaviour 
{
    public GlobalDataKeeper.BoostType curType;

    [SerializeField] private int tutorialNumber = 0;
    [SerializeField] private UILabel text;
    [SerializeField] private Animator[] chapterCount;
    /// <summary>
    /// Index into both chapterCount and texts, so texts needs at least as many entries as
    /// chapterCount.
    /// </summary>
    private int chapternum = 0;

    [SerializeField]
    private string[] texts;

    private void Awake()
    {
        // Needs at least one chapter; index 0 is shown here and every later one is hidden below.
        chapterCount[chapternum].gameObject.SetActive(true);
        text.text = Localization.Get(texts[chapternum]);

        for (int i = 1; i < chapterCount.Length; i++)
        {
            chapterCount[i].gameObject.SetActive(false);
        }
        GameController.canMoving = false;

        if (tutorialNumber == 13)
        {
            // Tutorial 13 moves the enemy out of the way; OnDestroy puts it back at y -3.78.
            GameController.runtime.enemy.position = new Vector3(0, -10, 0.5f);
        }
    }

    public void BtnNextClick()
    {
        // With 3 chapters, clicks at index 0 and 1 advance, and a click at index 2 fails 3 < 3 and
        // destroys the overlay.
        if (chapternum + 1 < chapterCount.Length)
        {
            chapterCount[chapternum].gameObject.SetActive(false);

            if (chapternum == 0)
            {
                if (tutorialNumber == 2 ||
                    tutorialNumber == 7 ||
                    tutorialNumber == 9 ||
                    tutorialNumber == 14 ||
                    tutorialNumber == 19 ||
                    tutorialNumber == 61)
                {
                    // Hides the overlay and returns without advancing; ContinueTutorial later
                    // moves to index 1, which the check above already proved exists.
                    Bosts.BostHit = ContinueTutorial;
                    gameObject.SetActive(false);
                    GameController.canMoving = true;
                    if (tutorialNumber == 14)
                    {
                        GameController.runtime.urns[0].transform.parent.gameObject.SetActive(true);
                    }
                    return;
                }
            }

            if (chapternum == 1 && tutorialNumber == 14)
            {
                GameController.runtime.urns[0].transform.parent.gameObject.SetActive(true);
            }

            chapterCount[++chapternum].gameObject.SetActive(true);
            text.text = Localization.Get(texts[chapternum]);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ContinueTutorial(GlobalDataKeeper.BoostType type)
    {
        // Hits of any other boost type are ignored and the callback stays registered.
        if (curType == type)
        {
            Bullet[] bulletss = Launcher.runtime.transform.parent.GetComponentsInChildren<Bullet>();
            foreach (Bullet buls in bulletss)
            {
                if (buls != null)
                {
                    buls.TutorialPlay = true;
                }
            }
            if (tutorialNumber == 14)
            {
                GameController.runtime.urns[0].transform.parent.gameObject.SetActive(false);
            }
            gameObject.SetActive(true);
            GameController.canMoving = false;
            Bosts.BostHit = null;
            chapterCount[++chapternum].gameObject.SetActive(true);
            text.text = Localization.Get(texts[chapternum]);
        }
    }

    private void OnDestroy()
    {
        // Cleared so that a destroyed overlay is no longer called back.
        Bosts.BostHit = null;

        // The launcher and the field may be gone already when the scene unloads.
        if (Launcher.runtime != null)
        {
            Bullet[] bulletss = Launcher.runtime.transform.parent.GetComponentsInChildren<Bullet>();
            foreach (Bullet buls in bulletss)
            {
                if (buls != null)
                {
                    buls.TutorialPlay = false;
                }
            }
        }

        if (tutorialNumber == 13 && GameController.runtime != null)
        {
             GameController.runtime.enemy.position = new Vector3(0, -3.78f, 0.5f);
        }

        if (tutorialNumber == 5 && Launcher.runtime != null)
        {
            Launcher.runtime.UseAim();
        }

        GameController.canMoving = true;
    }
}
