/*
 * Plays a comic as a timed sequence of phrases. Each phrase is a localized text looked up through
 * TextKeeper by a key "comics_<comic>_<phrase>", with an optional picture key carrying a
 * "_picture" suffix. Update advances one phrase every 10 seconds, toggling dialog frames. When
 * TextKeeper returns the key unchanged, the comic ends and a scene is loaded: "Game" after comic
 * 1, "LevelSelect" otherwise.
 */
using UnityEngine;

public class ComicsWindow : MonoBehaviour {

    public static int comicsNum = 2;
    
	[SerializeField]
	private UITexture picture;
	[SerializeField]
	private UILabel textLable;
	[SerializeField]
	private GameObject[] frameDialog;
	//текст для анимации
	private string baseText;
	private string localazeText;

	private string key;
	private int numfraze;

	private bool comicsEnd;
    private float timerForFraze;
    private float delayPerFraze = 10;

	void Awake()
	{
		// The timer runs on deltaTime, which is scaled, so a paused game would stall the comic.
		if (Time.timeScale < 1)
			Time.timeScale = 1;

		// numfraze still holds its default 0 here, so the first key is e.g. "comics_2_0".
		key = "comics_" + comicsNum + '_' + numfraze;
		string textKey = TextKeeper.Get(key);

		localazeText = Localization.Get(textKey);
		// A result equal to the requested key means no picture is set for this phrase.
		if (TextKeeper.Get(key + "_picture") != key + "_picture")
		{
			SwitchPicture(TextKeeper.Get(key + "_picture"));
		}

		numfraze = 0;
		// Comic 1 uses frames from index 0; any other comic uses frames from index 6, e.g. phrase
		// 2 of comic 2 shows frame 8.
		frameDialog[comicsNum == 1 ? numfraze : numfraze + 6].SetActive(true);

		timerForFraze = 0;
        delayPerFraze = 10;
		textLable.text = localazeText;

		comicsEnd = false;
	}

	void Update()
	{
        timerForFraze += Time.deltaTime;
		if (timerForFraze > delayPerFraze)
		{
			numfraze++;
			timerForFraze = 0;
			key = "comics_" + comicsNum + '_' + numfraze;
			string textKey = TextKeeper.Get(key);

			localazeText = Localization.Get(textKey);
			//если нет больше текста переходим к игре
			if (key == textKey)
			{
				comicsEnd = true;
				BtnNextClick();
			}
			else
			{
				textLable.text = localazeText;
				frameDialog[comicsNum == 1 ? numfraze - 1 : numfraze + 5].SetActive(false);
				frameDialog[comicsNum == 1 ? numfraze : numfraze + 6].SetActive(true);

				if (TextKeeper.Get(key + "_picture") != key + "_picture")
				{
					SwitchPicture(TextKeeper.Get(key + "_picture"));
				}
			}
		}
	}

	//смена картинку, если она указана у фразы
	private void SwitchPicture(string nameSprite)
	{
		Texture tempTexture = Resources.Load<Texture>("comics_picture/" + nameSprite);
		if (tempTexture != null)
		{
			picture.mainTexture = tempTexture;
		}
	}

	//анимация к следующей странице
	public void BtnNextClick()
	{
		if (!comicsEnd)
		{
			// Skips the wait: the next Update sees the timer above the delay and advances one
			// phrase.
			timerForFraze = delayPerFraze;
		}
		else
		{
			if (comicsNum == 1)
				AnimatedPreloader.LoadLevel("Game");
			else
				AnimatedPreloader.LoadLevel("LevelSelect");
		}
	}
}
