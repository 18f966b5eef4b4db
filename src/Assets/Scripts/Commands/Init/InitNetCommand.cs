/*
 * Prepares the NetManager instance for networked play. It sets the player object resource and
 * registers every brick prefab with custom spawn and unspawn callbacks. It then registers named
 * resources for floors, tower pieces, wizards and effect objects.
 */
using UnityEngine.Networking;

public class InitNetCommand : AbstractCommand {
	public InitNetCommand () {
	}

	public override void Execute () {
		NetManager netManager = NetManager.instance;
		netManager.playerResource = "NET_PLAYER_OBJECT";

		// Each brick prefab from BrickHelper's table is paired with BrickHelper's own spawn and
		// unspawn delegates instead of being registered by resource name like the objects below.
		foreach ( BrickSpawnStruct brickSpawnStruct in BrickHelper.GetBrickPrefabs ().Values ) {
			netManager.RegisterPrefab ( brickSpawnStruct.prefab, new SpawnDelegate ( BrickHelper.SpawnBrick ), new UnSpawnDelegate ( BrickHelper.UnSpawnBrick ) );
		}

		// register network prefabs
		netManager.RegisterResource ( "FLOOR_RACE" );
		// Floors, tower pieces, wizards, balloons, ghosts and effects are registered by resource
		// name alone, without custom spawn callbacks.
		netManager.RegisterResource ( "FLOOR_LWS" );
		netManager.RegisterResource ( "FLOOR_PUZZLE" );
		netManager.RegisterResource ( "FLOOR_PUZZLE_PRO" );

		netManager.RegisterResource ( "TOWER_PIECE_LEFT_01" );
		netManager.RegisterResource ( "TOWER_PIECE_LEFT_02" );
		netManager.RegisterResource ( "TOWER_PIECE_RIGHT_01" );
		netManager.RegisterResource ( "TOWER_PIECE_RIGHT_02" );
		// Wizard names are built by appending an index to ResourceName.WIZARD_, giving eight
		// variants, 0 through 7.
		netManager.RegisterResource ( ResourceName.WIZARD_ + 0.ToString () );
		netManager.RegisterResource ( ResourceName.WIZARD_ + 1.ToString () );
		netManager.RegisterResource ( ResourceName.WIZARD_ + 2.ToString () );
		netManager.RegisterResource ( ResourceName.WIZARD_ + 3.ToString () );
		netManager.RegisterResource ( ResourceName.WIZARD_ + 4.ToString () );
		netManager.RegisterResource ( ResourceName.WIZARD_ + 5.ToString () );
		netManager.RegisterResource ( ResourceName.WIZARD_ + 6.ToString () );
		netManager.RegisterResource ( ResourceName.WIZARD_ + 7.ToString () );

		netManager.RegisterResource ( "BALLOON_ORB" );
		netManager.RegisterResource ( "BALLOON" );
		netManager.RegisterResource ( "BALLOON_STRING" );
		netManager.RegisterResource ( "ORB" );
		netManager.RegisterResource ( ResourceName.GHOST_1 );
		netManager.RegisterResource ( ResourceName.GHOST_2 );
		netManager.RegisterResource ( "MIST" );
		netManager.RegisterResource ( "LINE_SPELL_CONTAINER" );

		OnScreenLog.Add ( "Net command initialised" );
		_CommandDone ( SUCCESS, null );
	}
}
