/*
 * A plain obstacle that keeps all of its BaseObstacles behaviour unchanged.
 */
using UnityEngine;

public class StoneGem : BaseObstacles
{

}
