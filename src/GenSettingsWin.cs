/*
 * Edits the current level's settings held in GenWindow.runtime.levelSettings through an NGUI
 * window. Start copies the stored values into the inputs, toggles and popup, wires the input
 * change handlers and shows only the groups whose mission flag is set. The public handlers then
 * write each edit straight back into levelSettings as it happens. Rewards are the exception: they
 * live only as OneReward rows under gridReward until SaveEndExitClick rebuilds the reward list
 * from those rows and destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
public class GenSettingsWin : MonoBehaviour {
	
	[SerializeField]
	private UILabel numLeveltext;
	[SerializeField]
	private UIInput bulletCountInput;
	[SerializeField]
	private UIInput star1Input;
	[SerializeField]
	private UIInput star2Input;
	[SerializeField]
	private UIInput star3Input;
	
	
	
	[SerializeField]
	private	GameObject btnsCaps;
	[SerializeField]
	private UIToggle isCapmission;
	[SerializeField]
	private UIToggle cap1;
	[SerializeField]
	private UIToggle cap2;
	[SerializeField]
	private UIToggle cap3;
	[SerializeField]
	private UIToggle cap4;
	[SerializeField]
	private UIToggle cap5;
	[SerializeField]
	private UIToggle randomCap;
	[SerializeField]
	private UIInput randomCapValue;

	[SerializeField]
	private UIToggle isEnemyMission;
	
	[SerializeField]
	private	GameObject enemyHealthAndDamageParent;	
	[SerializeField]
	private UIPopupList EnemyType;
	[SerializeField]
	private UIInput enemyHealthInput;
	[SerializeField]
	private UIInput ballDamageInput;

	
	[SerializeField]
	private UIToggle isCollectChipMission;
	[SerializeField]
	private UIGrid collectChipGrid;
	/// <summary>
	/// Every BaseObstacles under the runtime obstacle parent, collected once in Start; it feeds the
	/// chip settings rows and the fruit spawn count.
	/// </summary>
	private BaseObstacles[] allChips;
	

	[SerializeField]
	private UIToggle isFruitMissionTogle;
	[SerializeField]
	private UIInput fruitInput;
	[SerializeField]
	private UILabel fruitTotalLable;
	[SerializeField]
	private	GameObject fruitParent;
	/// <summary>
	/// Number of obstacles named "athlete_Gem"; it is the upper bound for the fruit count input.
	/// </summary>
	private int fruitSpaunPoint;
	
	[SerializeField]
	private Transform onereward;
	[SerializeField]
	private UIGrid gridReward;
	void Start () {
		numLeveltext.text = GenWindow.levelNum.ToString();
		
		bulletCountInput.value = GenWindow.runtime.levelSettings.ballCount.ToString();
		star1Input.value = GenWindow.runtime.levelSettings.starScore[0].ToString();
		star2Input.value = GenWindow.runtime.levelSettings.starScore[1].ToString();
		star3Input.value = GenWindow.runtime.levelSettings.starScore[2].ToString();
		
		// Assigning a new list replaces any handlers set in the inspector, so these inputs call
		// only the method named here.
		bulletCountInput.onChange = new List<EventDelegate>(){new EventDelegate(this, "InputChange")};
		star1Input.onChange = new List<EventDelegate>(){new EventDelegate(this, "InputChange")};
		star2Input.onChange = new List<EventDelegate>(){new EventDelegate(this, "InputChange")};
		star3Input.onChange = new List<EventDelegate>(){new EventDelegate(this, "InputChange")};
		randomCapValue.onChange = new List<EventDelegate>(){new EventDelegate(this, "RandomCapValueChanged")};

		isCapmission.value = GenWindow.runtime.levelSettings.isCapMission;
		if(isCapmission.value)
		{
			btnsCaps.SetActive(true);
			
			cap1.value = GenWindow.runtime.levelSettings.capHasTop[0];
			cap2.value = GenWindow.runtime.levelSettings.capHasTop[1];
			cap3.value = GenWindow.runtime.levelSettings.capHasTop[2];
			cap4.value = GenWindow.runtime.levelSettings.capHasTop[3];
			cap5.value = GenWindow.runtime.levelSettings.capHasTop[4];
			randomCap.value = GenWindow.runtime.levelSettings.randomCap;
			randomCapValue.value = GenWindow.runtime.levelSettings.randomCapValue.ToString();

			if(!randomCap.value)
			{
				randomCapValue.gameObject.SetActive(false);
			}
			
		}else
		{
			btnsCaps.SetActive(false);
		}

		// After the cap block, the random cap field's visibility is set again from the stored
		// flag, whether or not the cap mission is on.
		randomCap.value = GenWindow.runtime.levelSettings.randomCap;
		if(randomCap.value)
		{
			randomCapValue.gameObject.SetActive(true);
			randomCapValue.value = GenWindow.runtime.levelSettings.randomCapValue.ToString();
		}
		else{
			randomCapValue.gameObject.SetActive(false);
		}
		
		enemyHealthInput.onChange = new List<EventDelegate>(){new EventDelegate(this, "InputChange")};
		ballDamageInput.onChange = new List<EventDelegate>(){new EventDelegate(this, "InputChange")};
		
		isEnemyMission.value = GenWindow.runtime.levelSettings.isEnemyMission;
		if(isEnemyMission.value)
		{
			enemyHealthAndDamageParent.SetActive(true);
			
			if(string.IsNullOrEmpty(GenWindow.runtime.levelSettings.enemyName)){
				// With no stored enemy name the first popup item is selected; otherwise the stored
				// name is looked up among the items and that item is selected.
				EnemyType.value = EnemyType.items[0];
			}else{
				EnemyType.value = EnemyType.items[EnemyType.items.IndexOf(GenWindow.runtime.levelSettings.enemyName)];
			}
			
			enemyHealthInput.value = GenWindow.runtime.levelSettings.enemyHealth.ToString();
			ballDamageInput.value = GenWindow.runtime.levelSettings.ballDamage.ToString();
		}else
		{
			enemyHealthAndDamageParent.SetActive(false);
		}

		allChips = GenWindow.runtime.obstaklesParent.GetComponentsInChildren<BaseObstacles>();
		isCollectChipMission.value = GenWindow.runtime.levelSettings.isChipCollectMission;
		if(isCollectChipMission.value){
			// Each chip settings row gets the full obstacle list; the grid is then flagged to lay
			// out its children again.
			foreach(CollectChipSettings chip in collectChipGrid.transform.GetComponentsInChildren<CollectChipSettings>()){
				chip.InitChipSettings(allChips);
			}
			collectChipGrid.repositionNow = true;
		}
		
		// считаем количество персиков на сцене
		fruitSpaunPoint = 0;
		foreach(BaseObstacles chip in allChips){
			// The comparison is exact string equality on the object name.
			if(chip.name == "athlete_Gem"){
				fruitSpaunPoint ++;
			}
		}
		
		fruitInput.onChange = new List<EventDelegate>(){new EventDelegate(this, "CountFruitInputChange")};
		isFruitMissionTogle.value = GenWindow.runtime.levelSettings.isFruitMission;
		if(isFruitMissionTogle.value)
		{
			fruitParent.SetActive(true);
			fruitTotalLable.text = fruitSpaunPoint.ToString();
			fruitInput.value = GenWindow.runtime.levelSettings.fruitCount.ToString();
		}else
		{
			fruitParent.SetActive(false);
		}

		foreach(rewardSettings r in GenWindow.runtime.levelSettings.allRewards){
			// One row is cloned per stored reward. It is parented to the grid, its scale is reset
			// to one, its type and value are set and the grid is re-laid out.
			OneReward newReward = (Instantiate(onereward) as Transform).GetComponent<OneReward>();
			if (newReward != null)
			{
				newReward.transform.parent =  gridReward.transform;
				newReward.transform.localScale = Vector3.one;
				newReward.SetParam(r.type, r.value);
				gridReward.Reposition();
			}
		}
	}
	
	/// <summary>
	/// Shared by the numeric inputs; UIInput.current names the field that fired, and its GameObject
	/// name picks the target setting. An empty field returns early, so clearing a field keeps the
	/// last stored number.
	/// </summary>
	public void InputChange(){
		
		if(string.IsNullOrEmpty(UIInput.current.value))
		{
			return;
		}
		
		switch(UIInput.current.name)
		{
		case "bulletCount":
			GenWindow.runtime.levelSettings.ballCount = int.Parse(bulletCountInput.value);
			break;
		case "star1":
			GenWindow.runtime.levelSettings.starScore[0] = int.Parse(star1Input.value);
			break;			
		case "star2":
			GenWindow.runtime.levelSettings.starScore[1] = int.Parse(star2Input.value);
			break;			
		case "star3":
			GenWindow.runtime.levelSettings.starScore[2] = int.Parse(star3Input.value);
			break;
		case "bulletDamage":
			GenWindow.runtime.levelSettings.ballDamage = int.Parse(ballDamageInput.value);
			break;
		case "enemyHealth":
			GenWindow.runtime.levelSettings.enemyHealth = int.Parse(enemyHealthInput.value);
			break;
		}
	}
	
	public void EnemyTypeChange(){
		// Stores the popup's selected text as the enemy name.
		GenWindow.runtime.levelSettings.enemyName = UIPopupList.current.value;
	}
	
	
	/// <summary>
	/// Stores the cap mission flag; when the clicked toggle turns off, all five cap toggles are
	/// reset to false before the cap buttons are hidden.
	/// </summary>
	public void BtnCapClick()
	{
		GenWindow.runtime.levelSettings.isCapMission = isCapmission.value;
		
		if(!UIToggle.current.value)
		{	
			cap1.value = false;
			cap2.value = false;
			cap3.value = false;
			cap4.value = false;
			cap5.value = false;
		}
		
		btnsCaps.SetActive(isCapmission.value);
	}
	
	
	public void BtnAddRewardClick()
	{
		// A new row starts as type "none" with value 0; it reaches levelSettings only in
		// SaveEndExitClick.
		OneReward newReward = (Instantiate(onereward) as Transform).GetComponent<OneReward>();
		if (newReward != null)
		{
			newReward.transform.parent =  gridReward.transform;
			newReward.transform.localScale = Vector3.one;
			newReward.SetParam("none",0);
			gridReward.Reposition();
		}
	}
	
	public void RandomCapClick(){
		
		randomCapValue.gameObject.SetActive(randomCap.value);
		
		GenWindow.runtime.levelSettings.randomCap = randomCap.value;
	}

	public void RandomCapValueChanged()
	{
		if(string.IsNullOrEmpty(randomCapValue.value))
		{
			return;
		}
		// Caps the random cap count at 5, one per cap toggle. For example, typing 7 deselects the
		// field, rewrites it as "5" and stores 5. There is no lower bound.
		if(int.Parse(randomCapValue.value) > 5)
		{
			randomCapValue.isSelected = false;
			randomCapValue.value = "5";
		}
		GenWindow.runtime.levelSettings.randomCapValue = int.Parse(randomCapValue.value);
	}
	
	public void BtnEnemyClick()
	{	
		GenWindow.runtime.levelSettings.isEnemyMission = UIToggle.current.value;
		
		enemyHealthAndDamageParent.SetActive(UIToggle.current.value);
	}
	
	public void BtnCollectChipClick(){
		// Each time the chip mission is turned on, every chip settings row is initialised again
		// with the obstacle list from Start.
		GenWindow.runtime.levelSettings.isChipCollectMission = UIToggle.current.value;
		collectChipGrid.gameObject.SetActive(UIToggle.current.value);
		
		if(UIToggle.current.value){
			foreach(CollectChipSettings chip in collectChipGrid.transform.GetComponentsInChildren<CollectChipSettings>()){
				chip.InitChipSettings(allChips);
			}
			collectChipGrid.repositionNow = true;
		}
		
	}
	
	public void BtnFruitClick(){
		GenWindow.runtime.levelSettings.isFruitMission = UIToggle.current.value;
		fruitParent.SetActive(UIToggle.current.value);
		
		if(UIToggle.current.value){
			// The total label shows the athlete_Gem count found in Start.
			fruitTotalLable.text = fruitSpaunPoint.ToString();
		}
	}
	
	public void CountFruitInputChange(){
		if(string.IsNullOrEmpty(fruitInput.value))
		{
			return;
		}
		// Clamps the fruit count to the number of spawn points. For example, with 3 athlete_Gem
		// obstacles, typing 10 rewrites the field as "3" and stores 3.
		if(int.Parse(fruitInput.value) > fruitSpaunPoint)
		{
			fruitInput.isSelected = false;
			fruitInput.value = fruitSpaunPoint.ToString();
		}
		GenWindow.runtime.levelSettings.fruitCount = int.Parse(fruitInput.value);
	}
	
	public void CapsClick()
	{
		// Maps toggles named cap1 to cap5 to capHasTop indices 0 to 4; other names change nothing.
		switch(UIToggle.current.name)
		{
		case "cap1":
			GenWindow.runtime.levelSettings.capHasTop[0] = UIToggle.current.value;
			break;
		case "cap2":
			GenWindow.runtime.levelSettings.capHasTop[1] = UIToggle.current.value;
			break;
		case "cap3":
			GenWindow.runtime.levelSettings.capHasTop[2] = UIToggle.current.value;
			break;
		case "cap4":
			GenWindow.runtime.levelSettings.capHasTop[3] = UIToggle.current.value;
			break;			
		case "cap5":
			GenWindow.runtime.levelSettings.capHasTop[4] = UIToggle.current.value;
			break;	
		}
	}
	
	public void SaveEndExitClick()
	{
		
		// The stored list is cleared and refilled from the grid's OneReward children in hierarchy
		// order, so rows added or changed in the window replace the earlier rewards.
		GenWindow.runtime.levelSettings.allRewards.Clear();
		foreach(OneReward r in gridReward.transform.GetComponentsInChildren<OneReward>())
		{
			GenWindow.runtime.levelSettings.allRewards.Add(new rewardSettings(r.GetBonusType(), r.GetValue()));
		}
		
		Destroy(gameObject);
	}
}
