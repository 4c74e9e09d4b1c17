using UnityEngine;
using System.Collections;

/// <summary>
/// Map task checker held by the avatar: a level whose map settings name an enemy shows that
/// enemy beside the avatar for a moment when the avatar arrives, then reports task_complete.
/// </summary>
public class Scump : MonoBehaviour
{
	public delegate void ScumpDelegate();
	public ScumpDelegate task_complete;

	[SerializeField]
	UISprite enemyIcon;
	[SerializeField]
	float taskTime = 2f;

	void Awake()
	{
		enemyIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts the task for the level and returns true when it has one; task_complete follows when
	/// it ends.
	/// </summary>
	public bool CheckTask(int level)
	{
		LevelSetingsMap settings = GlobalDataKeeper.GetMapSettings("level_" + level);
		if (settings == null || !settings.isEnemy)
			return false;
		enemyIcon.spriteName = settings.enemyName;
		enemyIcon.gameObject.SetActive(true);
		StartCoroutine(FinishTask());
		return true;
	}

	IEnumerator FinishTask()
	{
		yield return new WaitForSeconds(taskTime);
		enemyIcon.gameObject.SetActive(false);
		if (task_complete != null)
			task_complete();
	}
}
