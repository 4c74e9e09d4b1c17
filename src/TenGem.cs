/*
 * An obstacle with a row of brick sprites. Each accepted bullet hit goes to the base handler and
 * then lights the brick at hitCount-1 with the glow sprite. canHit blocks further hits until
 * DestroyBrick re-arms it and hides the bricks up to hitCount. Freezing counts the obstacle and
 * destroys it.
 */
using UnityEngine;

public class TenGem : BaseObstacles
{

	[SerializeField]
	SpriteRenderer[] brickSprite;


	bool canHit = true;
	[SerializeField]
	Sprite glowBrick;

	protected override void OnCollisionEnter2D(Collision2D other)
	{
		if(other.collider.CompareTag("bullet") && canHit)
		{
			base.OnCollisionEnter2D(other);
			canHit = false;
			// Uses hitCount as the base handler leaves it: a hitCount of 1 lights the first brick.
			brickSprite[hitCount - 1].sprite = glowBrick;
		}
	}

	void DestroyBrick()
	{
		canHit = true;
		for(int i = 0; i < hitCount - 1; i++)
			brickSprite[i].enabled = false;
		brickSprite[hitCount - 1].enabled = false;
	}

	void CountAndDestroy()
	{
		GameController.runtime.IncreaseHitObstaclCount(curChypType, this.transform.position);
		DestroyGem();
	}

	protected override void FreezeGem()
	{
		CountAndDestroy();
	}
}
