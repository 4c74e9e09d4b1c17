/*
 * Edit-mode grid overlay and snapping. ViewGrid clones two template lines to draw grid lines every
 * shag units: vertical lines within ±5.1 on x and horizontal lines within ±3.8 on y. ClearGrid
 * destroys all the clones. findPoint rounds a touch position to the nearest multiple of
 * GenWindow.sizeGrid.
 */
using UnityEngine;
using System.Collections.Generic;

public class gridUiversal : MonoBehaviour {

	public GameObject firstObject;
	public GameObject firstObjectV;
	private Vector3 startPosition;
	private   Vector3 endPosition = new  Vector3(5.1f,0,0f);
	private   Vector3 endPositionV = new  Vector3(0,3.8f,0f);
	/// <summary>
	/// Thin in x and tall in y, giving vertical lines. scaleV gives horizontal ones.
	/// </summary>
	private   Vector3 scale = new  Vector3(0.5f,384f,1);
	private   Vector3 scaleV = new  Vector3(512,0.5f,1);
	private Vector3 delta = Vector3.zero;
	/// <summary>
	/// Holds every cloned line so ClearGrid can remove them. ViewGrid appends without clearing, so
	/// calling it twice without ClearGrid adds a second set of lines.
	/// </summary>
	private List<Transform> list = new List<Transform>();

	public static List<Vector2> listPoints = new List<Vector2>();
	private static  Vector3 outer = Vector3.zero;


	/// <summary>
	/// shag must be positive: with zero or a negative value, the first loop's condition never
	/// becomes false.
	/// </summary>
	public void ViewGrid(float shag){
		if (GenWindow.isPlayMode) {
			return;
		}

		startPosition = Vector3.zero;
		delta = new Vector3(shag,0,0);
		// Example with shag 1: lines go at x = 1 through 5, since 5+1 is not below 5.1. The next
		// loop mirrors them at -1 through -5, and no clone is placed at 0.
		while ((startPosition.x +shag) < endPosition.x) {
			Transform item = Instantiate(firstObject.transform) as Transform;
			item.parent = firstObject.transform.parent;
			item.localScale = scale;
			startPosition+= delta;
			item.localPosition = startPosition;
			list.Add(item);
		}
		startPosition = Vector3.zero;
		while ((startPosition.x - shag) > -endPosition.x) {
			Transform item = Instantiate(firstObject.transform) as Transform;
			item.parent = firstObject.transform.parent;
			item.localScale = scale;
			startPosition-= delta;
			item.localPosition = startPosition;
			list.Add(item);
		}



		delta = new Vector3(0,shag,0);
		startPosition = Vector3.zero;
		// With shag 1, horizontal lines go at y = 1, 2 and 3 (3+1 is not below 3.8), mirrored at
		// -1, -2 and -3.
		while ((startPosition.y +shag) < endPositionV.y) {
			Transform item = Instantiate(firstObjectV.transform) as Transform;
			item.parent = firstObjectV.transform.parent;
			item.localScale = scaleV;
			startPosition+= delta;
			item.localPosition = startPosition;
			list.Add(item);
		}
		startPosition = Vector3.zero;
		while ((startPosition.y - shag) > -endPositionV.y) {
			Transform item = Instantiate(firstObjectV.transform) as Transform;
			item.parent = firstObjectV.transform.parent;
			item.localScale = scaleV;
			startPosition-= delta;
			item.localPosition = startPosition;
			list.Add(item);
		}
	}

	public void ClearGrid(){

		foreach (var item in list) {
			Destroy(item.gameObject);
		}
		list.Clear();
	}
	void Update () {
	
	}

	public Vector3 findPoint(Vector2 touch){
		// Example with sizeGrid 0.5: touch (1.3, -0.7) gives factors 2.6 and -1.4, which round to
		// 3 and -1, so the result is (1.5, -0.5, 0).
		float shag_finded = GenWindow.sizeGrid;
		int _koff_x = Mathf.RoundToInt(touch.x / shag_finded); 
		int _koff_y = Mathf.RoundToInt(touch.y / shag_finded); 
		outer = new Vector3(shag_finded*_koff_x,_koff_y * shag_finded,0); 
		return outer;
	}
}
