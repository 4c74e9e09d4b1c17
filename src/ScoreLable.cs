using UnityEngine;

/// <summary>
/// Pooled floating score label: shows the points where they were won, drifts up for a moment,
/// then hides and goes back to GameUI's queue.
/// </summary>
public class ScoreLable : MonoBehaviour
{
	[SerializeField]
	UILabel lable;
	[SerializeField]
	float showTime = 1f;
	[SerializeField]
	float riseSpeed = 0.5f;

	float timeLeft;

	public void ShowScore(float val, Vector3 position, bool isnormalcolor)
	{
		gameObject.SetActive(true);
		transform.position = position;
		lable.text = "+" + ((int)val).ToString();
		lable.color = isnormalcolor ? Color.white : Color.red;
		timeLeft = showTime;
	}

	void Update()
	{
		if (timeLeft <= 0)
			return;
		transform.position += new Vector3(0, riseSpeed * Time.deltaTime, 0);
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			gameObject.SetActive(false);
			if (GameUI.runtime != null)
				GameUI.runtime.ReturnToQueueLable(this);
		}
	}
}
