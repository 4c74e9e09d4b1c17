/*
 * Base class for anti-boost objects. Awake caches the object's components in protected fields for
 * subclasses. Outside play mode, OnGUI draws a text box next to each object so its scoreToFire can
 * be typed in directly.
 */
using UnityEngine;

public class BaseAntiBosts : MonoBehaviour {

	/// <summary>
	/// These fields hide the inherited component properties of the same names, so subclass code
	/// reads the values cached in Awake.
	/// </summary>
	protected Transform transform;
	protected GameObject gameObject;
	protected Animation animation;
	protected Rigidbody2D rigidbody2D;
	protected Collider2D collider2D;
 	protected Animator anim;
	protected SpriteRenderer sprite;


	[HideInInspector]
	public int scoreToFire;


	public GameObject appearedEffect;



	/// <summary>
	/// Starts out non-numeric, so the first OnGUI pass fails to parse it and replaces it with the
	/// current scoreToFire.
	/// </summary>
	private string stringToEdit = "Hello World";

	
	void Awake(){
		anim = GetComponent<Animator>();
		sprite = GetComponent<SpriteRenderer>();
		transform = base.transform;
		gameObject = base.gameObject;
		animation = base.animation;
		rigidbody2D = base.rigidbody2D;
		collider2D = base.collider2D;
	}


	protected virtual void OnGUI(){
		if(!GenWindow.isPlayMode){
			// Shifts the anchor 0.3 units left and 0.5 units up from the object before projecting
			// it to screen space.
			Vector3 localPos = Camera.main.WorldToScreenPoint(this.transform.position - new Vector3(0.3f,-0.5f,0));     
			// Screen space has y pointing up while GUI rects have y pointing down from the top, so
			// y is flipped.
			Rect positionRect = new Rect(localPos.x, Screen.height - localPos.y, 100,25);    
			GUI.contentColor = Color.black;  
			stringToEdit = GUI.TextField(new Rect(positionRect),stringToEdit,25);  
			int newScoreToBullet;

			// Text that is not an integer is thrown away, and the box shows the stored value again
			// on the same pass.
			if(int.TryParse(stringToEdit,out newScoreToBullet)){
				scoreToFire = newScoreToBullet;
			}
			else{
				stringToEdit = scoreToFire.ToString();
			}

		}

	}
}
