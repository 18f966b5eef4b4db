public class MultiplayerPuzzleModeProFactory : AbstractMulitplayerPuzzleModeFactory
{
	public MultiplayerPuzzleModeProFactory() : base()
	{
	}
	
	// No magic at all, a wider and more broken floor, the pro world's scenery
	public override PuzzleGameModeFactory Create ()
	{
		PuzzleGameModeFactory factory = new PuzzleGameModeFactory(1, 8);
		factory.dropSpeedControllerFactory = new DropSpeedControllerFactory(3);
		factory.brickPickerFactory = new SharedRandomNamedBrickPickerFactory();
		factory.startSpell = null;
		factory.floorFactory = new PuzzleFloorFactory("FLOOR_PUZZLE_PRO",12f,0.6f,-5,7);
		factory.backgroundsFactory = new BackgroundsFactory(new System.Type[] { typeof(DesertProBackgroundSun), typeof(DesertProBackground), typeof(DesertMultiplayerLaserBackground), typeof(WinnerHighlightBackground), typeof(LoserHighlightBackground), typeof(DesertForeground) });
		return factory;
	}
}
