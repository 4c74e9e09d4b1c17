/*
 * Keeps one persistent audio object that plays named music tracks and sound effects and applies
 * the global volumes. In Awake, the first instance reads the saved volumes, stays alive across
 * scene loads and builds child AudioSources for each clip. Each sound gets four sources, so it can
 * overlap itself, and each music track gets one. Static methods look clips up by lower-cased name
 * in static dictionaries. The static volume setters push their value to the sources that are
 * playing and to the most recently used ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {

    public static SoundController runtime;

    /// <summary>
    /// AddNewClip uses these counts as the number of AudioSources to create for each sound clip and
    /// for each music clip.
    /// </summary>
    public const int maxSourcesPerSound = 4;
    public const int maxMusicPerSound = 1;

    [HideInInspector]
    public AudioSource source;

    public AudioClip[] music;
    public AudioClip[] sound;

    private static bool isSoundOn;
    private static bool isMusicOn;

    public enum musicName
    {
        mainTheme,
        win,
        loose,
        menuTheme
    }
    public enum soundName
    {
        ach,
        buttonclick,
    }

    private static List<AudioSource> AllSound;

    private static AudioSource SoundSource;
    private static AudioSource MusicSource;



    /// <summary>
    /// Setting SoundVolume changes only the sources that are playing; an idle source takes the
    /// value when SoundPlay starts it. A value of zero turns isSoundOn off.
    /// </summary>
    private static float _soundVolume;
	public static float SoundVolume
    {
		get { return _soundVolume; }
		set
		{
			_soundVolume = value;
			if (AllSound != null && AllSound.Count>0)
			{
				for (int i = 0; i < AllSound.Count; i++)
				{
					if (AllSound[i].isPlaying)
						AllSound[i].volume = value;
				}
			}
			
			if (SoundSource != null)
				SoundSource.volume = value;

			if (value == 0)
				isSoundOn = false;
			else
				isSoundOn = true;
		}
	}

	private static float _musicVolume;
	public static float MusicVolume
	{
		get { return _musicVolume; }
		set
		{
			_musicVolume = value;

            if (MusicSource != null)
                MusicSource.volume = value;

			if (value == 0)
				isMusicOn = false;
			else
				isMusicOn = true;
		}
	}


	private void Awake()
    {
        // Any later instance, such as one created by reloading a scene that contains this object,
        // destroys itself, so the static state stays tied to the first instance.
        if (runtime != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        SoundVolume = PlayerPrefsX.GetFloat("soundVolume", 1f);
        MusicVolume = PlayerPrefsX.GetFloat("musicVolume", 1f);

        runtime = this;
        DontDestroyOnLoad(gameObject);
        Init();
    }

    void Init()
    {
        GameObject mus = new GameObject("Music");
        GameObject snd = new GameObject("Sound");

        mus.transform.parent = transform;
        snd.transform.parent = transform;

        soundDict.Clear();
        musicDict.Clear();

        foreach (AudioClip a in music)
            AddNewClip(a, mus.transform, musicDict);

        AllSound = new List<AudioSource>();

        foreach (AudioClip a in sound)
            AddNewClip(a, snd.transform, soundDict);

        curMusicName = string.Empty;

        isSoundOn = true;
        isMusicOn = true;
    }

    static Dictionary<string, List<AudioSource>> soundDict = new Dictionary<string, List<AudioSource>>();
    static Dictionary<string, List<AudioSource>> musicDict = new Dictionary<string, List<AudioSource>>();

    void AddNewClip(AudioClip clip, Transform parent, Dictionary<string, List<AudioSource>> container)
    {
        List<AudioSource> lAS = new List<AudioSource>();
        // The dictionaries are compared by reference to tell the sound container from the music
        // container.
        int maxIter = (container == soundDict) ? maxSourcesPerSound : maxMusicPerSound;
        for (int i = 0; i < maxIter; i++)
        {
            GameObject g = new GameObject(clip.name + "_" + i);
            g.transform.parent = parent;
            AudioSource s = g.AddComponent<AudioSource>();
            s.clip = clip;
            s.playOnAwake = false;
            s.volume = 1f;
            s.loop = true;
            lAS.Add(s);
            //Дополнительная логика для механизма звукового выключения
            if (container == soundDict)
                AllSound.Add(s);
        }

        // Keys are lower-cased, so two clips whose names differ only in case replace each other's
        // entry here. The sources of both sound clips stay in AllSound.
        container[clip.name.ToLower()] = lAS;


    }

    public static bool SoundPlay(soundName sName)
    {
        return SoundPlay(sName.ToString(), false);
    }

    public static bool SoundPlay(string sName,bool isLooped=false)
    {
        if (!soundDict.ContainsKey(sName.ToLower()))
            return false;

        // Uses the first idle source, so at most four copies of one sound play at once. When all
        // four are busy, the method returns false without playing anything.
        foreach (AudioSource AS in soundDict[sName.ToLower()])
        {
            if (!AS.isPlaying)
            {
				SoundSource = AS;
				AS.Play();
                AS.volume = SoundVolume;
                AS.loop = isLooped;
                return true;
            }
        }

        return false;
    }

    public static bool SoundStop(string sName)
    {
        if (!soundDict.ContainsKey(sName.ToLower()))
            return false;

        // Stops only the first playing copy, so each playing copy needs its own call to be
        // silenced.
        foreach (AudioSource AS in soundDict[sName.ToLower()])
        {
            if (AS != null && AS.isPlaying)
            {
                AS.Stop();
                return true;
            }
        }

        return false;
    }

    static string curMusicName;

    public static void MusicPlay(musicName mName)
    {
        MusicPlay(mName.ToString());
    }

    public static void MusicPlay(string mName,bool mustStopPrev=true)
    {
        // A request for the track that is already playing does nothing, so the track does not
        // restart.
        if (curMusicName == mName.ToLower() && musicDict.ContainsKey(mName.ToLower()) && musicDict[mName.ToLower()][0].isPlaying)
            return;

        if (curMusicName != string.Empty)
            if (mustStopPrev)
                MusicStop(curMusicName);


        // When mustStopPrev is false, the current track is neither stopped nor replaced as
        // current. The new clip plays once over it without looping; played as the track, it
        // loops again.
        if (mustStopPrev)
            curMusicName = mName.ToLower();

        if(!mustStopPrev && musicDict.ContainsKey(mName.ToLower()))
        {
            musicDict[mName.ToLower()][0].loop=false;
            musicDict[mName.ToLower()][0].volume=MusicVolume;
        }
        else if (musicDict.ContainsKey(mName.ToLower()))
            musicDict[mName.ToLower()][0].loop = true;

        if (!musicDict.ContainsKey(mName.ToLower()))
            return;

        // An overlay leaves MusicSource on the current track, so volume changes still reach it.
        if (mustStopPrev)
            MusicSource = musicDict[mName.ToLower()][0];
        musicDict[mName.ToLower()][0].Play();
		musicDict[mName.ToLower()][0].volume = MusicVolume;

	}

	public static void MusicStop(musicName mName)
    {
        MusicStop(mName.ToString());
    }

    public static void MusicStop(string mName)
    {
        // After MusicVolume has been set to 0, this method returns without stopping anything.
        if (!isMusicOn)
            return;

        if (!musicDict.ContainsKey(mName.ToLower()))
            return;

        if (musicDict[mName.ToLower()][0] == null)
            return;

        musicDict[mName.ToLower()][0].Stop();
    }
}
