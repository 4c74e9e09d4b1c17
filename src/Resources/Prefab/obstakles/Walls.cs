using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the solid obstacles: the stone (three hits, then gone; not counted), the wall (never breaks) and
/// the tiled wall, whose TiledSprite repeats its sprite up to the level's height and fits a new collider to it.
/// </summary>
static class WallsPrefab
{
	[Prefab("Prefab/obstakles/stone_Gem")]
	static GameObject Stone()
	{
		var stone = GemsPrefab.Obstacle<StoneGem>("stone_Gem", GameController.CollectItemType.none, "DestroyGem", 20, 20, 100);
		stone.gameObject.AddComponent<CircleCollider2D>().radius = 0.35f;
		return stone.gameObject;
	}

	[Prefab("Prefab/obstakles/wall_Gem")]
	static GameObject Wall()
	{
		var wall = Wall("wall_Gem");
		wall.AddComponent<BoxCollider2D>().Set("size", new Vector2(1.2f, 0.2f));
		return wall;
	}

	[Prefab("Prefab/obstakles/wall_Gem_tiled")]
	static GameObject TiledWall()
	{
		var wall = Wall("wall_Gem_tiled");
		var tile = new Texture2D(20, 100) { name = "wall_tile" };
		wall.AddComponent<TiledSprite>().Set("originalSprite", Sprite.Create(tile, new Rect(0, 0, 20, 100), new Vector2(0.5f, 0.5f), 100));
		return wall;
	}

	internal static GameObject Wall(string name)
	{
		var wall = new GameObject(name);
		wall.layer = LayerMask.NameToLayer("obstacles");
		wall.AddComponent<SpriteRenderer>().sprite = Inspector.Asset<Sprite>(name);
		var obstacle = wall.AddComponent<WallObstacle>().Set("hitScore", new int[0]);
		obstacle.canRotate = true;
		obstacle.curChypType = GameController.CollectItemType.none;
		return wall;
	}
}
