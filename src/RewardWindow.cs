/*
 * Shows a reward popup built from the static reward name and count, which are set before the
 * window opens. Start parses the name into a BuyableItem type to pick the sprite, shows the count
 * and credits the reward through GlobalDataKeeper. Closing runs the close animation, after which
 * CloseWindow advances the window queue and destroys the window.
 */
using UnityEngine;

public class RewardWindow : BuyableItemBase {
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private UILabel nameBost;
    [SerializeField]
    private UILabel countLable;

    public static string reward;
    public static int count;
    void Start()
    {
        SoundController.SoundPlay("achiev", false);
        // An empty or null reward skips both display and crediting.
        if (string.IsNullOrEmpty(reward))
        {
            return;
        }
        // reward must match a BuyableItem.Type name, since Enum.Parse throws on any other string.
        BuyableItem.Type type = (BuyableItem.Type)System.Enum.Parse(typeof(BuyableItem.Type), reward);
        picture.spriteName = spritename[(int)type];
        countLable.text = count.ToString();
        GlobalDataKeeper.runtime.AddReward(reward, count);
    }

    public void BtnCloseClick()
    {
        anim.SetTrigger("close");
    }

    public void CloseWindow()
    {
        MenuController.runtime.OpenNextWindowQueue();
        Destroing();
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
