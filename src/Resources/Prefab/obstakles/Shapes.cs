using StandIn;
using UnityEngine;

/// <summary>
/// Prefab views of the editor palette's other shapes: column gems of other sizes (counted as columns), wall pieces
/// (never break), and ready-made groups (a GroupInspector whose children are gems: circles of green or column gems,
/// and spirals of simple gems).
/// </summary>
static class ShapesPrefab
{
	[Prefab("Prefab/obstakles/columnHead_Gem")]
	static GameObject ColumnHead() { return Column("columnHead_Gem", 0.4f, 0.4f); }

	[Prefab("Prefab/obstakles/columnLong_Gem")]
	static GameObject ColumnLong() { return Column("columnLong_Gem", 0.3f, 1.6f); }

	[Prefab("Prefab/obstakles/columnRound1_Gem")]
	static GameObject ColumnRound1() { return Column("columnRound1_Gem", 0.3f, 0.7f); }

	[Prefab("Prefab/obstakles/columnRound2_Gem")]
	static GameObject ColumnRound2() { return Column("columnRound2_Gem", 0.3f, 1.2f); }

	static GameObject Column(string name, float width, float height)
	{
		return GemsPrefab.Box(GemsPrefab.Gem<ColumnGem>(name, GameController.CollectItemType.column_Gem, 50, 150), width, height);
	}

	[Prefab("Prefab/obstakles/wall_Butt_Gem")]
	static GameObject WallButt() { return Wall("wall_Butt_Gem", 0.2f, 0.4f); }

	[Prefab("Prefab/obstakles/wall_Head_Gem")]
	static GameObject WallHead() { return Wall("wall_Head_Gem", 0.6f, 0.2f); }

	[Prefab("Prefab/obstakles/wall_bendL_Gem")]
	static GameObject WallBend() { return Wall("wall_bendL_Gem", 0.8f, 0.2f); }

	[Prefab("Prefab/obstakles/wall_big_roundL_Gem")]
	static GameObject WallBigRound() { return Wall("wall_big_roundL_Gem", 1.6f, 0.2f); }

	[Prefab("Prefab/obstakles/wall_smallL_Gem")]
	static GameObject WallSmall() { return Wall("wall_smallL_Gem", 0.4f, 0.2f); }

	static GameObject Wall(string name, float width, float height)
	{
		var wall = WallsPrefab.Wall(name);
		wall.AddComponent<BoxCollider2D>().Set("size", new Vector2(width, height));
		return wall;
	}

	[Prefab("Prefab/obstakles/circlesMidle")]
	static GameObject CirclesMidle() { return Group("circlesMidle", "green_Gem", 8, 1.2f, 0); }

	[Prefab("Prefab/obstakles/circlesSmall")]
	static GameObject CirclesSmall() { return Group("circlesSmall", "green_Gem", 6, 0.8f, 0); }

	[Prefab("Prefab/obstakles/circlesMdColumn")]
	static GameObject CirclesMdColumn() { return Group("circlesMdColumn", "column_short_Gem", 8, 1.2f, 0); }

	[Prefab("Prefab/obstakles/circlesSmColumn")]
	static GameObject CirclesSmColumn() { return Group("circlesSmColumn", "column_short_Gem", 6, 0.8f, 0); }

	[Prefab("Prefab/obstakles/squirelsmall")]
	static GameObject SquirelSmall() { return Group("squirelsmall", "simple1_Gem", 6, 0.4f, 0.15f); }

	[Prefab("Prefab/obstakles/squirelBig")]
	static GameObject SquirelBig() { return Group("squirelBig", "simple1_Gem", 10, 0.4f, 0.15f); }

	/// <summary>A group of gems around its centre: a circle of the given radius, or a spiral when it grows each step.</summary>
	static GameObject Group(string name, string chip, int count, float radius, float growth)
	{
		var group = new GameObject(name);
		group.AddComponent<GroupInspector>();
		var prefab = Resources.Load("Prefab/obstakles/" + chip);
		for (int i = 0; i < count; i++)
		{
			float angle = 2 * Mathf.PI * i / count, r = radius + growth * i;
			var gem = (GameObject)Object.Instantiate(prefab, new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), 0), Quaternion.Euler(0, 0, angle / Mathf.Deg2Rad));
			gem.name = chip;
			gem.transform.parent = group.transform;
		}
		return group;
	}
}
