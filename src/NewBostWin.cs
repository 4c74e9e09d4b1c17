/*
 * Shows a popup for a newly gained boost. Awake plays a sound and registers the window as runtime.
 * InitWindow fills the name and picture from the base class tables, indexed by the boost type.
 * Closing triggers an animation, and CloseWindow then opens the next queued window and destroys
 * this one.
 */
using UnityEngine;

public class NewBostWin : BuyableItemBase
{
    [SerializeField]
    private Animator anim;
    [SerializeField]
   
    private UILabel nameBost;
    [SerializeField]
    private UILabel countLable;
    void Awake()
    {
        SoundController.SoundPlay("achiev", false);
        runtime = this;
    }
    public void InitWindow(BuyableItem.Type type)
    {
        int index = (int)type;
        nameBost.text = Localization.Get(nameItem[index]);
        picture.spriteName = spritename[index];
        countLable.text = "3";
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
