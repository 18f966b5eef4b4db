/// <summary>
/// Abstract factory for multiplayer puzzle game-mode factories. Each subclass's Create builds and
/// returns a new PuzzleGameModeFactory, so every caller gets its own instance to change. The easy
/// and normal variants share drop speed 2, a SharedRandomNamedBrickPickerFactory and the
/// FLOOR_PUZZLE floor at 12. They differ in the first constructor argument (5 versus 3), the start
/// spell (UNDO versus IVY) and the remaining floor arguments.
/// </summary>
public abstract class AbstractMulitplayerPuzzleModeFactory
{
	protected AbstractMulitplayerPuzzleModeFactory ()
	{
	}
	
	public abstract PuzzleGameModeFactory Create();
}

public class MultiplayerPuzzleModeEasyFactory : AbstractMulitplayerPuzzleModeFactory
{
	public MultiplayerPuzzleModeEasyFactory() : base()
	{
	}
	
	public override PuzzleGameModeFactory Create ()
	{
		PuzzleGameModeFactory factory = new PuzzleGameModeFactory(5, 8);
		factory.dropSpeedControllerFactory = new DropSpeedControllerFactory(2);
		factory.brickPickerFactory = new SharedRandomNamedBrickPickerFactory();
		factory.startSpell = "UNDO";
		factory.floorFactory = new PuzzleFloorFactory("FLOOR_PUZZLE",12f,0f,-2,5);
		return factory;
	}
}

public class MultiplayerPuzzleModeNormalFactory : AbstractMulitplayerPuzzleModeFactory
{
	public MultiplayerPuzzleModeNormalFactory() : base()
	{
	}
	
	public override PuzzleGameModeFactory Create ()
	{
		PuzzleGameModeFactory factory = new PuzzleGameModeFactory(3, 8);
		factory.dropSpeedControllerFactory = new DropSpeedControllerFactory(2);
		factory.brickPickerFactory = new SharedRandomNamedBrickPickerFactory();
		factory.startSpell = "IVY";
		factory.floorFactory = new PuzzleFloorFactory("FLOOR_PUZZLE",12f,0.4f,-4,6);
		return factory;
	}
}
