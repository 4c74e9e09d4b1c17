using UnityEngine;

/// <summary>
/// Editor row for one chip type: shows how many exist on the field and takes the required count.
/// </summary>
public class CollectChipSettings : MonoBehaviour {

    [SerializeField]
    private GenSettingsWin genSetting;

    [SerializeField]
    private UIInput input;
    [SerializeField]
	private UILabel totalLable;

    [SerializeField]
	private string nameToSearch ;//название чипов которые будем искать
    /// <summary>
    /// Chips of this type currently on the field.
    /// </summary>
    private int count = 0;//сколько на уровне
	private int neadTocollect = 0;//сколько всего нужно

	// Use this for initialization
	void Start ()
    {
        input.onChange = new System.Collections.Generic.List<EventDelegate>() { new EventDelegate(this, "InputChange") };
	}

    /// <summary>
    /// получить значения кол-ва на поле и кол-во необходимо к открытию
    /// </summary>
    public void InitChipSettings(BaseObstacles[] allChipInField)
    {
        // Counts obstacles whose name contains nameToSearch, so a substring match can count other
        // types as well.
        count = 0;
        
          foreach (var item in allChipInField)
          {
              if (item.name.Contains(nameToSearch))
              {
                  this.count++;
              }
          }
        
        // Types absent from the level hide their row.
        if (count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            totalLable.text = count.ToString() ;
	        input.value = GenWindow.runtime.levelSettings.GetValueCollectetChipByName(nameToSearch).ToString();
        }
    }

    public void InputChange()
    {
        if (string.IsNullOrEmpty(UIInput.current.value))
            return;

		// Reads input.value while the guard checks UIInput.current. Text that is not a number,
		// such as "-" alone, is ignored.
		if (!int.TryParse(input.value, out neadTocollect))
			return;

		// The required count is capped at the number on the field, except for cannon_Gem, which
		// has no cap.
		if (neadTocollect > count && nameToSearch != "cannon_Gem")
		{
            input.isSelected = false;
            neadTocollect = count;
		}
		input.value = neadTocollect.ToString();

		GenWindow.runtime.levelSettings.ChangeCollectChipCount(nameToSearch, neadTocollect);
    }
}
