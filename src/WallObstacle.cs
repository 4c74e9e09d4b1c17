/*
 * An obstacle that adds no members to BaseObstacles.
 */
using UnityEngine;

public class WallObstacle : BaseObstacles 
{

}
