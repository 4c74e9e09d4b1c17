/*
 * Plays the gate-opening animation and then flies the gate to the current door on the level select
 * map. AnimationEnd stops the animator, shrinks the object and aims the position tween at the
 * door's position in local space. GateIsOpen opens and rechecks the door, advances the window
 * queue and destroys the window.
 */
using UnityEngine;

public class OpenGateWindow : MonoBehaviour {
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private TweenPosition tpos;
    [SerializeField]
    private GameObject ligth;
	
    void AnimationEnd()
    {
        anim.enabled = false;
        ligth.SetActive(false);
        tpos.transform.localScale = Vector3.one * 0.45f;
        tpos.from = tpos.transform.localPosition;
        tpos.to = transform.InverseTransformPoint(LevelSelect.runtime.GetCurrentDoor().transform.position);
        tpos.enabled = true;
        tpos.ResetToBeginning();
    }

    public void GateIsOpen()
    {
        LevelSelect.runtime.GetCurrentDoor().OpenDoor();
        LevelSelect.runtime.CheckDoor();
        MenuController.runtime.OpenNextWindowQueue();
        Destroy(gameObject);
    }

}
