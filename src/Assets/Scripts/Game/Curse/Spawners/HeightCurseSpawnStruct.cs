/// <summary>
/// Fires a curse once TOWER_HEIGHT reaches _height. It re-arms only after the tower falls at least
/// _RE_USE_THRESHOLD below that mark, so a tower hovering near the mark does not keep triggering
/// it.
/// </summary>
public class HeightCurseSpawnStruct : AbstractCurseSpawnStruct {
	private const int _RE_USE_THRESHOLD = 2;
	private float _height;
	
	public HeightCurseSpawnStruct(float height, string spellNameIn, bool reusableIn = true) : base (spellNameIn, reusableIn){
		_height = height;
	}

	public override bool Evaluate(GameModel model) {
		TowerHeightModel towerHeightModel = model.GetDataModel<TowerHeightModel>("TOWER_HEIGHT");
		if (towerHeightModel.value >= _height) {
			return true;
		}
		
		return false;
	}
	
	public override bool EvaluateReUse(GameModel model) {
		TowerHeightModel towerHeightModel = model.GetDataModel<TowerHeightModel>("TOWER_HEIGHT");
		// With _height 10 the curse fires at 10 or more and becomes reusable again only at 8 or
		// less.
		if (towerHeightModel.value <= _height - _RE_USE_THRESHOLD) {
			return true;
		}
		
		return false;
	}
}
