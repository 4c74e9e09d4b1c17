/*
 * Lets a button toggle a hidden numeric input for a chip count: clicking shows the input filled
 * with countChip, clicking again zeroes the count and hides it, and each edit that parses as a
 * number updates countChip. Both the reset and the edit tell eventReciver through
 * SendMessage("ValueIsChanged"), which the receiver is not required to handle.
 */
using UnityEngine;

public class BtnFigureSettings : MonoBehaviour {

    private UIInput input;

    [HideInInspector]
    public int countChip = 0;
    [HideInInspector]
    public string nameSprite;
    public string nameRealChip;

    public MonoBehaviour eventReciver;

    void Start()
    {
        nameSprite = transform.FindChild("sprite").GetComponent<UISprite>().spriteName;

        input = GetComponentInChildren<UIInput>();
        // Replaces any onChange handlers set in the editor, so ValueSubmit, bound by name, is the
        // only callback.
        input.onChange = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "ValueSubmit") };

        input.value = countChip.ToString();

        input.gameObject.SetActive(false);
    }

    void OnClick()
    {
        if (input.gameObject.activeSelf)
        {
            countChip = 0;

            eventReciver.SendMessage("ValueIsChanged", SendMessageOptions.DontRequireReceiver);
            
            input.gameObject.SetActive(false);
        }
        else
        {
            input.value = countChip.ToString();
            input.gameObject.SetActive(true);
        }
       
    }
    public void ValueSubmit()
    {
        if (string.IsNullOrEmpty(input.value))
            return;

        // Text that is not a number, such as "-" alone, leaves the count as it was.
        int count;
        if (!int.TryParse(input.value, out count))
            return;
        countChip = count;

        eventReciver.SendMessage("ValueIsChanged", SendMessageOptions.DontRequireReceiver);
    }
}
