/*
 * Loads key/value text pairs from the assigned TextAssets, through ByteReader, into one static
 * dictionary when the first instance wakes, and keeps that instance across scenes. Get returns the
 * stored text, or the key itself when the key is absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextKeeper : MonoBehaviour
{
	public static TextKeeper runtime;
    public TextAsset[] texts;
    static Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	private void Awake()
	{
		if (runtime == null)
		{
			runtime = this;
			DontDestroyOnLoad(gameObject);
            Load();
		}
		else
		{
			Destroy (gameObject);
		}
	}

    void Load()
    {
        mDictionary.Clear();

		for (int i = 0; i < texts.Length; i++)
        {
            ByteReader reader = new ByteReader(texts[i]);

			foreach (KeyValuePair<string, string> desc in reader.ReadDictionary())
			{
                // Add throws if a key is repeated across the files.
                mDictionary.Add(desc.Key, desc.Value);
			}
        }
    }

	public static string Get(string key)
    {
        if(mDictionary.ContainsKey(key))
            return mDictionary[key];

        return key;
    }
}
