/*
 * A button handler that loads the Game scene through AnimatedPreloader.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
    public void StarGame()
    {
		AnimatedPreloader.LoadLevel ("Game");
    }
}
