/*
 * Sets TouchController.doubleClick when two mouse releases on this object come less than 0.3
 * seconds apart.
 */
using UnityEngine;

public class DoubleClick : MonoBehaviour {

    private float doubleClickStart = 0;

    [HideInInspector]
    [System.NonSerialized]
    public int randomGroup = -1;

	void OnMouseUp()
    {
       if ((Time.time - doubleClickStart) < 0.3f)
       {
            OnDoubleClick();
            // Resetting to -1 keeps a third quick release from counting as another double click.
            doubleClickStart = -1f;
      }
       else
       {
           doubleClickStart = Time.time;
       }
        
    }

    void OnDoubleClick()
    {
        TouchController.doubleClick = true;
    }
}
