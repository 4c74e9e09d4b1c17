/*
 * An anti-boost whose sprite and collider stay off for a second in play mode. It then places
 * pointCount copies of the side object evenly on a 0.4-unit circle around itself and, while
 * isRotating, turns one degree per physics step. Outside play mode, OnGUI draws a text field and
 * an "R" toggle beside it to edit both values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuckerGem : BaseAntiBosts
{
	[HideInInspector]
	public int pointCount;

	[HideInInspector]
	public bool isRotating;

	[SerializeField]
	GameObject side;


	string stringTo = "Hello World";
	void Start() 
	{
		if(!GenWindow.isPlayMode)
			return;
		sprite.enabled = false;
		collider2D.enabled = false;
		StartCoroutine(EnebledAntibost());
	}

	IEnumerator EnebledAntibost()
	{

		yield return new WaitForSeconds(1.0f);
		sprite.enabled = true;
		collider2D.enabled = true;

		// The angle step in radians. For example, pointCount 4 gives 90 degrees, placing points at
		// (0.4,0), (0,0.4), (-0.4,0) and (0,-0.4). A count of 0 places none.
		float degres = (360f / pointCount) * Mathf.Deg2Rad;

		for (int i = 0; i < pointCount; i++)
		{
			float x = 0.4f * Mathf.Cos(degres * i);
			float y = 0.4f * Mathf.Sin(degres * i);
			Transform point = (GameObject.Instantiate(side) as GameObject).transform;
			point.transform.parent = transform;
			point.transform.localPosition = new Vector3(x, y, 0);
			point.gameObject.SetActive(true);
		}
	}

	void FixedUpdate()
	{
		if(isRotating)
			transform.Rotate(0,0,-1);
	}

	protected override void OnGUI() 
	{
		base.OnGUI();
		if(!GenWindow.isPlayMode)
		{

			Vector3 pos = Camera.main.WorldToScreenPoint(transform.position - new Vector3(0.3f, -1, 0) * 1);
			Rect positionRect = new Rect (pos.x, Screen.height - pos.y, 50, 25);


			GUI.contentColor = Color.black;
			stringTo = GUI.TextField(new Rect(positionRect), stringTo, 25);
			int newPointCount = 0;

			// Input that is not a number is replaced by the current count, so the field falls back
			// to a valid value.
			if(int.TryParse(stringTo, out newPointCount))
				pointCount = newPointCount;
			else
				stringTo = pointCount.ToString();

			positionRect.x += 100;
			isRotating = GUI.Toggle(positionRect, isRotating, "R");
		}
	}
}
