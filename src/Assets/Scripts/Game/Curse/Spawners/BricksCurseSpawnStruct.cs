/// <summary>
/// Reports that its curse should fire once the BRICKS_SPAWNED count reaches _bricks; with _bricks 5
/// it passes at 5 and at every later count.
/// </summary>
public class BricksCurseSpawnStruct : AbstractCurseSpawnStruct {
	private int _bricks;
	
	public BricksCurseSpawnStruct(int bricks, string spellNameIn) : base (spellNameIn, true){
		_bricks = bricks;
	}

	public override bool Evaluate(GameModel model) {
		BricksSpawnedModel bricksSpawnedModel = model.GetDataModel<BricksSpawnedModel>("BRICKS_SPAWNED");
		if (bricksSpawnedModel.value >= _bricks) {
			return true;
		}
		
		return false;
	}
}
