/*
 * Editor row for one reward: a bonus type chosen from a popup list and an integer amount typed
 * into an input field. GetParam and SetParam read and write both at once, and the close button
 * destroys the row.
 */
using UnityEngine;

public class OneReward : MonoBehaviour {
	[SerializeField] private UIInput input;
	[SerializeField] private UIPopupList popUpList;
	// Use this for initialization
	void Start () {
	
	}

	public void GetParam(out string type, out int value){
		type = GetBonusType();
		value = GetValue();
	}


	public void SetParam(string type, int value){
		// The value is set first. A type not found among the popup's items is ignored, which
		// leaves the previous selection in place.
		SetValue(value);
		SetBonusType(type);
	}
	
	public void SetValue(string _value){
		input.value = _value;
	}

	public void SetValue(int _value){
		SetValue(_value.ToString());
	}
	
	public int GetValue(){
		// int.Parse throws if the field is empty or not an integer.
		return int.Parse(input.value);
	}

	public void SetBonusType(string type){
		if (popUpList.items.Contains(type)) {
			popUpList.value = type;
		}
	}
	public string GetBonusType(){
		return popUpList.value;
	}

	public void BtnCloseClick(){
		Destroy(this.gameObject);
	}





}
