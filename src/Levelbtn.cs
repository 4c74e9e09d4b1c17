using UnityEngine;

/// <summary>
/// A level button on the map. It registers itself in LevelSelect.allLevel under its level number,
/// shows the level's stars from GlobalDataKeeper.levelStatus and, when tapped on an open level,
/// asks LevelSelect to open it. Its star, road and drop-down animations report their end through
/// the matching event.
/// </summary>
public class Levelbtn : MonoBehaviour
{
	/// <summary>
	/// True while a map animation plays; taps on level buttons wait for it.
	/// </summary>
	public static bool animationIsplaing;

	public enum AnimState { Stars, Road, DropDoun }

	public delegate void LevelbtnDelegate(Levelbtn btn);
	public LevelbtnDelegate event_StarsAnimEnded;
	public LevelbtnDelegate event_RoadAnimEnded;
	public LevelbtnDelegate event_DropAnimEnded;

	public bool autostart = true;

	[SerializeField]
	int levelNumber;
	[SerializeField]
	Wallbtn wall;
	[SerializeField]
	Levelbtn bonusLevel;
	[SerializeField]
	Transform hero;
	[SerializeField]
	UISprite bg;
	[SerializeField]
	UISprite[] stars;
	[SerializeField]
	UILabel numberLable;
	[SerializeField]
	GameObject road;
	[SerializeField]
	Animation anim;

	AnimState curAnim;
	bool starsHidden;

	void Awake()
	{
		LevelSelect.runtime.allLevel[levelNumber] = this;
		// The stars of a level just won appear with its star animation, not before.
		starsHidden = GlobalDataKeeper.levelToPlayStarAnim == levelNumber;
		InitButton();
	}

	/// <summary>
	/// Shows the level as locked (status below 0), open (0) or won with 1 to 3 stars.
	/// </summary>
	void InitButton()
	{
		int status = GetLevelstatus();
		bg.spriteName = status < 0 ? "level_lock" : "level_open";
		numberLable.text = status < 0 ? string.Empty : levelNumber.ToString();
		for (int i = 0; i < stars.Length; i++)
			stars[i].gameObject.SetActive(!starsHidden && i < status);
		if (road != null)
			road.SetActive(status >= 0);
	}

	public int GetLevelNumber()
	{
		return levelNumber;
	}

	public int GetLevelstatus()
	{
		int status;
		if (GlobalDataKeeper.runtime != null && GlobalDataKeeper.runtime.levelStatus.TryGetValue(levelNumber, out status))
			return status;
		return -1;
	}

	public Wallbtn GetWall()
	{
		return wall;
	}

	public Levelbtn GetBonusLevel()
	{
		return bonusLevel;
	}

	public Vector3 GetHeroPos()
	{
		return transform.parent.InverseTransformPoint(hero.position);
	}

	public void StartAnimation(AnimState state)
	{
		curAnim = state;
		animationIsplaing = true;
		if (state == AnimState.Stars)
			starsHidden = false;
		anim.Play(state.ToString());
	}

	/// <summary>
	/// Animation event at the end of each of the three animations.
	/// </summary>
	void AnimationEnd()
	{
		animationIsplaing = false;
		InitButton();
		LevelbtnDelegate ended = curAnim == AnimState.Stars ? event_StarsAnimEnded
			: curAnim == AnimState.Road ? event_RoadAnimEnded : event_DropAnimEnded;
		if (ended != null)
			ended(this);
	}

	void OnClick()
	{
		if (animationIsplaing || GetLevelstatus() < 0)
			return;
		LevelSelect.runtime.btnLevelClick(this);
	}
}
