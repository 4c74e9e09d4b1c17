/*
 * Slide-out options panel. Each click on the options button reverses the direction and starts the
 * animation. Update then grows the background from width 50 to 500 and slides the buttons out to
 * their btn_pos x positions, or shrinks the background and slides the buttons back toward x 0,
 * stepping by speed each frame. Animation stops when the width limit is reached.
 */
using UnityEngine;
public class OptionsMenu : MonoBehaviour {
	[SerializeField] private Transform[] btns;
	[SerializeField] private UISprite bg;
	public float speed;
	/// <summary>
	/// Target x positions for the first four buttons. Expanding reads btns[0] through btns[3] and
	/// btn_pos[0] through btn_pos[3] directly, so both arrays need at least four entries.
	/// </summary>
	[SerializeField] private float[] btn_pos;
	private bool isPlayForward;
	private bool canPlay;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < btns.Length; i++) {
			btns[i].localPosition = Vector3.zero;
		}
		// Begins collapsed: all buttons at the origin and the background at the minimum width of
		// 50.
		bg.SetDimensions(50, bg.height);
	}
	
	public void BtnOptionsClick(){
		isPlayForward = !isPlayForward;
		canPlay = true;

	}

	// Update is called once per frame
	void Update () {
		if (canPlay) {
			if (isPlayForward) {
				if (bg.width < 500) {
					// Steps by speed but clamps at 500. Example: width 480 with speed 30 gains 20,
					// not 30.
					bg.width += (bg.width + (int)speed < 500) ? (int)speed : (500 - bg.width);
					if (btns[0].localPosition.x < btn_pos[0]) {
						// The same clamp applies to each button: a step that would pass the target
						// moves only the remaining distance.
						btns[0].localPosition += (btns[0].localPosition.x + speed < btn_pos[0]) ? (Vector3.right * speed) : (Vector3.right *(btn_pos[0] - btns[0].localPosition.x));
					}
					if (btns[1].localPosition.x < btn_pos[1]) {
						btns[1].localPosition += (btns[1].localPosition.x + speed <= btn_pos[1]) ? (Vector3.right * speed) : (Vector3.right *(btn_pos[1] - btns[1].localPosition.x));
					}
					if (btns[2].localPosition.x < btn_pos[2]) {
						btns[2].localPosition += (btns[2].localPosition.x + speed <= btn_pos[2]) ? (Vector3.right * speed) : (Vector3.right *(btn_pos[2] - btns[2].localPosition.x));
					}
					if (btns[3].localPosition.x < btn_pos[3]) {
						btns[3].localPosition += (btns[3].localPosition.x + speed <= btn_pos[3]) ? (Vector3.right * speed) : (Vector3.right *(btn_pos[3] - btns[3].localPosition.x));
					}
				}
				else{
					canPlay = false;
				}

			}
			else{
				// Collapsing subtracts a full speed step with no clamp, so the width can finish
				// below 50, and a button can finish left of 0.
				if (bg.width >= 50) {
					bg.width -= (int)speed;
					for (int i = 0; i < btns.Length; i++) {
						if(btns[i].localPosition.x > 0){
							btns[i].localPosition -= Vector3.right * speed;
						}
					}

				}
				else{
					canPlay = false;
				}
			}
		}


	}

	public void BtnSoundClick(){
		Debug.Log("Sound Click");
	}

	public void BtnNotificationClick(){
		Debug.Log ("BtnNotificationClick");
	}

	public void BtnCreditsClick(){
		// The true argument is passed on to MenuController.OpenWindow along with the credits
		// window.
		MenuController.runtime.OpenWindow(MenuController.Window.CreditsWindow,true);
	}

	public void BtnFBClick(){
		Debug.Log("BtnFBClick");
	}

	public void BtnHawToPlayClick(){
		MenuController.runtime.OpenWindow(MenuController.Window.HelpWindow,true);
	}

	public void BtnBackClick(){
		AnimatedPreloader.LoadLevel("MainMenu");
	}

}
