/*
 * Spawns horizontal line spell containers at rising heights and asks the game controller to place
 * them in the world. Init, SetGameController, SetGameWorld and SetGameModel supply the parent
 * object, the controller, the world container and the target height before SpawnSpellContainer is
 * used. Subclasses change where a line goes through _GetSpawnYPos and which container type is
 * built through _CreateSpellContainer.
 */
using UnityEngine;

public class SpellContainerSpawner : IGameControllerInjectable, IGameModelInjectable, IGameWorldInjectable {
	private const int _LINE_WIDTH = 16;
	
	private GameObject _spellContainerParent;
	protected float _nextSpellContainerHeight;
	protected TowerHeightModel _towerHeightModel;
	protected float _offset;
	protected	AbstractGameController _gameController;
	private GameObject _gameWorldContainer;
	protected	DataModelFloat _maxHeight;

	private int _spawnCount;
	private readonly int _maxSpawnCount;

	/// <summary>
	/// A maxSpawnCount of 0 or less means no limit, and the first line sits at height offset.
	/// </summary>
	public SpellContainerSpawner(TowerHeightModel towerHeightModel, float offset, int maxSpawnCount = -1) {
		_towerHeightModel = towerHeightModel;
		_offset = offset;
		_nextSpellContainerHeight = _offset;
		_maxSpawnCount = maxSpawnCount;
	}

	public void Init(GameObject spellContainerParent) {
		_spellContainerParent = spellContainerParent;
	}
	
	public LineSpellContainer SpawnSpellContainer() {
		// With maxSpawnCount 3, the fourth and every later call return null without spawning.
		if (_maxSpawnCount > 0 && _spawnCount >= _maxSpawnCount) {
			return null;
		}
		
		float spawnYPos = _GetSpawnYPos();
		LineSpellContainer lineSpellContainer = _CreateSpellContainer(_spellContainerParent, _LINE_WIDTH);
		InjectionUtil.Inject(_gameController, lineSpellContainer);
		Vector3 localPosition = new Vector3();
		localPosition.y = spawnYPos;
		// The line starts at x -8, half of the 16-unit width to the left of the container's
		// origin.
		localPosition.x = -_LINE_WIDTH / 2f;
		// The position is local to the game world container and is converted to world space for
		// the request.
		Vector3 worldPosition = _gameWorldContainer.transform.TransformPoint(localPosition);
		
		_gameController.RequestWorldObject(lineSpellContainer, "LINE_SPELL_CONTAINER", worldPosition, _spellContainerParent.layer);
		
		// The count rises only when a container is actually spawned.
		_spawnCount++;
		return lineSpellContainer;
	}
	
	public void RespawnCurrentSpellContainer(LineSpellContainer currentLineSpellContainer) {
		// Places the existing container again at its stored local position, without counting a new
		// spawn.
		Vector3 worldPosition = _gameWorldContainer.transform.TransformPoint(currentLineSpellContainer.localPosition);
		_gameController.RequestWorldObject(currentLineSpellContainer, "LINE_SPELL_CONTAINER", worldPosition, _spellContainerParent.layer);
	}

	public void SetGameController(AbstractGameController gameController) {
		_gameController = gameController;
	}

	public void SetGameWorld(GameObject gameWorldContainer) {
		_gameWorldContainer = gameWorldContainer;
	}
	
	protected virtual float _GetSpawnYPos() {
		// Each call returns the current height and then raises it by _offset: with offset 4 the
		// lines go at 4, 8 and 12.
		float spawnYPos = _nextSpellContainerHeight;
		_nextSpellContainerHeight += _offset;
		
		return spawnYPos;
	}
	
	protected virtual LineSpellContainer _CreateSpellContainer(GameObject parent, int containerWidth) {
		return new LineSpellContainer(parent, containerWidth);
	}

	public void SetGameModel(GameModel gameData) {
		DataModelFloat targetHeightDataModel = gameData.GetDataModel<DataModelFloat>("TARGET_HEIGHT");
		// When the lookup returns null, any earlier _maxHeight stays in place.
		if (targetHeightDataModel != null) {
			_maxHeight = targetHeightDataModel;
		}
	}
}
