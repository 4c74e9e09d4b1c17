/*
 * Moves the level-select hero between buttons with a position tween and keeps its last spot in a
 * static field and in PlayerPrefsX across scenes. When the tween reports completion, a scump task
 * may run first. Otherwise, or when that task's callback arrives, the move is handed to
 * LevelSelect.
 */
using UnityEngine;
using System.Text;

public class Avatar : MonoBehaviour 
{
	[SerializeField]
	TweenPosition tPos;
	[SerializeField]
	LevelSelect levelselect;
	[SerializeField]
	Scump scump;
	static Vector3 lastPos;



	Levelbtn target;
	Wallbtn targetWall;
	void Awake()
	{
		// Zero means no position yet this session, so the saved string is read, defaulting to the
		// current position.
		if(lastPos == Vector3.zero)
		{
			lastPos = SaveAndLoad.stringToVector3( PlayerPrefsX.GetString("lastPos", transform.localPosition.ToString()));
		}
		transform.localPosition = lastPos;
	}

	void Start () 
	{
	
	}
	
	public void MoveAvatar(Levelbtn btn)
	{
		// Level numbers of 1000 and above are ignored. Unlike the wall overload, this one saves
		// lastPos to prefs only in OnDestroy.
		if(btn.GetLevelNumber() < 1000)
		{
			targetWall = null;
			target = btn;
			tPos.from = lastPos;
			tPos.to = btn.GetHeroPos();
			tPos.ResetToBeginning();
			tPos.enabled = true;
			lastPos = btn.GetHeroPos();
		}

	}

	public void MoveAvatar(Wallbtn btn)
	{
		target = null;
		targetWall = btn;
		tPos.from = lastPos;
		tPos.to = btn.GetHeroPos();
		tPos.ResetToBeginning();
		tPos.enabled = true;
		lastPos = btn.GetHeroPos();
		PlayerPrefsX.SetString("lastPos", lastPos.ToString());
	}

	public void MooveIsFinished()
	{
		scump.task_complete = ScumpIsFinished;
		// When CheckTask returns true, ScumpIsFinished finishes the move later; otherwise the
		// callback is cleared and the move finishes now. Wall targets skip the check.
		if(target != null && scump.CheckTask(target.GetLevelNumber()))
		{
			return;
		}


	
		scump.task_complete = null;

		if(target != null) 
		{
				levelselect.AvatarMoveFinish(target);
				return;
		}
		else if(targetWall != null)
		{
			levelselect.AvatarMoveFinish(targetWall);
			return;
		}
	}

	void ScumpIsFinished()
	{
		scump.task_complete = null;
		if(target != null)
		{
			Debug.Log("ScumpIsFinished");
			levelselect.AvatarMoveFinish(target);
			return;
		}
		else if(targetWall != null)
		{
			levelselect.AvatarMoveFinish(targetWall);
			return;
		}
	}

	void OnDestroy()
	{
		scump.task_complete = null;
		PlayerPrefsX.SetString("lastPos", lastPos.ToString());
	}
}
