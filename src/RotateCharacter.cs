/*
 * While the left mouse button is held, horizontal drag turns the object about z, easing toward the
 * target angle. It then updates the touch controller and publishes the angle in
 * TouchController.rotaion. Start seeds the angle from the object's local z rotation.
 */
using UnityEngine;

public class RotateCharacter : MonoBehaviour {

    public int speed = 5;
    public float lerpSpeed = 100;


    float xDeg, yDeg;
    float outputer;
    Quaternion fromRotation;
    Quaternion toRotation;


    // Use this for initialization
    void Start() {
        xDeg = gameObject.transform.localRotation.eulerAngles.z;
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetMouseButton(0)) {
            xDeg -= Input.GetAxis("Mouse X") * speed;
            yDeg -= Input.GetAxis("Mouse Y") * speed;
            outputer = xDeg;

            fromRotation = transform.rotation;
            toRotation = Quaternion.Euler(0, 0, outputer);
            // Quaternion.Lerp clamps its factor to 1, so at 60 fps with lerpSpeed 100 (about 1.67)
            // the object snaps straight to the target.
            transform.rotation = Quaternion.Lerp(fromRotation, toRotation, Time.deltaTime * lerpSpeed);

            GenWindow.runtime.touchcontroller.UpdateInputValue();

            TouchController.rotaion = outputer;
        }
    }


}
