/*
 * Swaps the dialog portrait with a sprite loaded from Resources under "Dialog_picture/". "none"
 * clears it, and a name that fails to load leaves the previous picture. canSwith limits
 * ChangePicture to one load per SwitchPicture call.
 */
using UnityEngine;

public class CharacterDialogSwitch : MonoBehaviour 
{
	[SerializeField]
	UI2DSprite sprite2d;
	[SerializeField]
	TweenScale tScale;


	string pictureName;

	bool canSwith;
	public void SwitchPicture(string picturename)
	{
		if(picturename == "none")
		{
			sprite2d.sprite2D = null;
			return;
		}
		canSwith = true;
		pictureName = picturename.Trim();
		ChangePicture();
	}

	public void ChangePicture()
	{
		if(canSwith)
		{
			canSwith = false;
			Sprite sprite = Resources.Load<Sprite>("Dialog_picture/" + pictureName);
		 	if(sprite != null)
			{
				sprite2d.sprite2D = sprite;
				sprite2d.MakePixelPerfect();
			}
		}
	}
}
