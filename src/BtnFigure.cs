/*
 * A button whose label doubles as a figure name, which it passes to GenWindow when clicked.
 */
using UnityEngine;

public class BtnFigure : MonoBehaviour {

	[SerializeField] private UILabel text;

	public void SetNameFigure(string _name){
		text.text = _name;
	}

	void OnClick(){
		Debug.Log(1);
		GenWindow.runtime.BtnFigureClick(text.text);
	}

}
