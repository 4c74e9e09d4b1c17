/*
 * Keeps a static reference to the live instance and opens windows by cloning the WindowTransform
 * entry at the enum's index, centred under parent.
 */
using UnityEngine;

public class GenWinController : MonoBehaviour {

	public GameObject parent;
	public static GenWinController runtime;
	public Transform[] WindowTransform;
	public enum Window{ 
		SettingWin=0,
		ChatperWin=1,
		CreateGroupWin=2,
	};
	Transform win_add;

	void Awake () {
		runtime = this;
	}	

	public void OpenWindow(Window win){
		win_add = Instantiate(WindowTransform[(int)win]) as Transform;
		win_add.name = win.ToString();
		win_add.parent = parent.transform;
		win_add.transform.localPosition = Vector3.zero;
		win_add.localScale = new Vector3(1,1,1);
	}

	void OnDestroy(){
		// Keeps a newer instance's reference.
		if (runtime == this)
			runtime = null;
	}
}
