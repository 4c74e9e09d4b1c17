/*
 * An empty MonoBehaviour whose Start and Update have no body.
 */
using UnityEngine;

public class LooseLife : MonoBehaviour 
{
	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
