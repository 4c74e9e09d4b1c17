using UnityEngine;

public class EnemyHealthBar : MonoBehaviour {
    [SerializeField]
    private Transform rigthTriangle;
    [SerializeField]
    private UISprite greenLine;
    [SerializeField]
    private Transform healthBarParent;

    public void SetStartValue(int healthValue)
    {
        // Each health unit takes 16 units of width; e.g. health 3 gives offset 40, and the bar
        // parent shifts back by 20 to stay centred.
        float offset = (healthValue - 1) * 16 + 8;
        rigthTriangle.localPosition = new Vector3(offset, 0, 0);
        healthBarParent.localPosition = new Vector3(-0.5f * offset, 0, 0);
        SetHealth(healthValue);
    }

    public void SetHealth(int value)
    {
        if (value >= 0)
        {
            // The green line is 3 units shorter than 16 per point, and empty at 0; negative values
            // leave the last width unchanged.
            greenLine.SetDimensions(value > 0 ? 16*value-3 : 0, 6);
        }
    }
}
