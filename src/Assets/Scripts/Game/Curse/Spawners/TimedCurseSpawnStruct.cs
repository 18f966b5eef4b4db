/// <summary>
/// Fires its curse once the TIME data model reaches _time; with _time 30 it passes at 30 and at
/// every later value.
/// </summary>
public class TimedCurseSpawnStruct : AbstractCurseSpawnStruct {
	private float _time;
	
	public TimedCurseSpawnStruct(float time, string spellNameIn) : base (spellNameIn, true){
		_time = time;
	}

	public override bool Evaluate(GameModel model) {
		DataModelFloat timerDataModel = model.GetDataModel<DataModelFloat>("TIME");
		if (timerDataModel.value >= _time) {
			return true;
		}
		
		return false;
	}
}
