/// <summary>
/// Applies a group of effects together as one curse, adding a fresh clone of each to the game
/// controller; allowMultiple tells a wave whether to reapply the curse.
/// </summary>
public class WorldCurse {
	public bool allowMultiple { get; private set; }
	
	private AbstractEffect[] _curseEffects;
	
	public WorldCurse(AbstractEffect[] curseEffects, bool allowMultipleIn = true) {
		_curseEffects = curseEffects;
		allowMultiple = allowMultipleIn;
	}
	
	public void ApplyEffect(AbstractGameController gameController) {
		foreach(AbstractEffect effect in _curseEffects) {
			AbstractEffect clonedEffect = effect.Clone();
			gameController.AddSpellEffect(clonedEffect);
		}
	}
}
