/*
 * Keeps its object hidden from Awake until ShowEvilMan activates it.
 */
using UnityEngine;

public class EvilManSpawn : MonoBehaviour 
{
	
	void Awake()
	{
		HideEvilMan();
	}

	void Update () 
	{
	
	}

	public void ShowEvilMan()
	{
		gameObject.SetActive(true);
	}

	void HideEvilMan()
	{
		gameObject.SetActive(false);
	}
}
