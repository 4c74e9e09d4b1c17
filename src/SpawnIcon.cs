using UnityEngine;

/// <summary>
/// Pooled HUD bonus icon: shows the icon of a bonus where it was won (or flies it from there to a
/// second point), then hides and goes back to GameUI's queue.
/// </summary>
public class SpawnIcon : MonoBehaviour
{
	public enum IconType { ScoreBoost, Roof, DoubleBall, IncreaseBall, OpenUrn, FireBall, DirectUrn }

	[SerializeField]
	UISprite icon;
	[SerializeField]
	float showTime = 1f;

	float timeLeft;
	Vector3 from;
	Vector3 to;

	public void ShowIcon(IconType type, Vector3 position)
	{
		ShowIcon(type, position, position);
	}

	public void ShowIcon(IconType type, Vector3 position, Vector3 target)
	{
		gameObject.SetActive(true);
		icon.spriteName = type.ToString();
		from = position;
		to = target;
		transform.position = position;
		timeLeft = showTime;
	}

	void Update()
	{
		if (timeLeft <= 0)
			return;
		timeLeft -= Time.deltaTime;
		transform.position = from + (to - from) * (1 - timeLeft / showTime);
		if (timeLeft <= 0)
		{
			transform.position = to;
			gameObject.SetActive(false);
			if (GameUI.runtime != null)
				GameUI.runtime.ReturnToQueueIcon(this);
		}
	}
}
