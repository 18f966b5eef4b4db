using UnityEngine;

/* PuzzleFloorFactory - creates a RandomPuzzleFloor. All floors of one game share the seed (it is sent to
 * online peers), a new game (Reset) gets a new seed. */
public class PuzzleFloorFactory : FloorFactory, ISeedable, IResettable
{
	private float _gapChance;
	private int _minY;
	private int _floorWidth;

	public int seed
	{
		get;
		set;
	}

	public PuzzleFloorFactory(string resourceNameIn, float heightIn, float gapChanceIn, int minYIn, int floorWidthIn) : base(resourceNameIn, heightIn)
	{
		_gapChance = gapChanceIn;
		_minY = minYIn;
		_floorWidth = floorWidthIn;

		Reset();
	}

	public void Reset()
	{
		// 0 is not a valid seed for RandomPuzzleFloor
		seed = UnityEngine.Random.Range(1, int.MaxValue);
	}

	public override Floor CreateFloor(GameObject container)
	{
		return new RandomPuzzleFloor(seed, height, _gapChance, _minY, _floorWidth, container);
	}
}
