using VelraNix;
using UnityEngine;

/// <summary>
/// Per-user stats that the achievement conditions compare against. Reset clears most of them on
/// level entry.
/// </summary>
public class GameStats
{
        public DataModelBool levelComplete = new DataModelBool(false);
		public DataModelString levelId = new DataModelString(false);
		public DataModelInt worldId = new DataModelInt(false);
		public DataModelString levelType = new DataModelString(true);
		public DataModelBool levelWon = new DataModelBool (true);
		public DataModelFloat towerHeight = new DataModelFloat (false);
		public DataModelInt brickCount = new DataModelInt (false);
		public DataModelFloat time = new DataModelFloat (false); //Used to store known variable off the end of the game.
		public DataModelFloat fastestNormalRaceTime = new DataModelFloat (false); //Used to store known variable off the end of the game. We only store this to show the user.
		public DataModelInt timesMagicUsed = new DataModelInt (true); //Could have used the spellsUsed container. 
		public DataModelBool roofUpsideDown = new DataModelBool (false);
		public DataModelBool moonDropped = new DataModelBool (false);
		public DataModelBool finished = new DataModelBool (true); //State whether survival mode has completed because you just cannot continue or because you cannot be bothered to survive more. Also SP arena battles.
		public DataModelInt bricksDropped = new DataModelInt (true);
		public DataModelInt bricksPlaced = new DataModelInt (true);
		public DataModelInt numberOfRotates = new DataModelInt (true);
		public DataModelInt waveNumber = new DataModelInt (false);
		public DataModelInt highestWaveNumber = new DataModelInt(false); //Used to store known variable off the end of the game. We only store this to show the user.
		public DataModelString primaryUser = new DataModelString(true); //For a local game it is the same as the local user. For online it is the local user.		
		public DataModelInt numPlayers = new DataModelInt(true);
		public DataModelBool gameQuit = new DataModelBool (false);
		public DataModelBool isHost = new DataModelBool (true);
		public DataModelList spellsUsed = new DataModelList ();
		public DataModelInt medalCount = new DataModelInt (false);
		public DataModelInt health = new DataModelInt (true);
		public DataModelInt maxIvyBricksConnected = new DataModelInt (false);
		public DataModelInt bubblesStabilized = new DataModelInt (false);
		public DataModelInt spellsPickedUp = new DataModelInt (true);
		public DataModelFloat timeLeft = new DataModelFloat (false);// Used to save state. Amount of time left when player finished race.		
		public DataModelBool sessionCreated = new DataModelBool (false);
		public DataModelBool sessionJoined = new DataModelBool (false);
		public DataModelBool sessionTimedOut = new DataModelBool (false);
		public DataModelBool sessionStarted = new DataModelBool (false);
		public DataModelBool sessionFull = new DataModelBool (false);
		public DataModelInt sessionJoinTryCount = new DataModelInt (false);
		public DataModelInt eloScore = new DataModelInt (false);
		public DataModelInt eloScoreBracket = new DataModelInt (false);
		public DataModelInt eloScoreDelta = new DataModelInt (false);
							
		public GameStats ()
		{
			//We know what the defaults must be here so set them manually.
			fastestNormalRaceTime.value = -1f;
		}

		public bool AddSpellsUsed(string spellName)
		{
			// Passes through the result of DataModelList.Add.
			return spellsUsed.Add (spellName);
		}

		public void Trace ()
		{
				// Logs only these four fields.
				string s = string.Empty;
				s += "levelId: " + levelId.value + "\n";
				s += "levelType: " + levelType.value + "\n";
				s += "finished: " + finished.value + "\n";
				s += "waveNumber: " + waveNumber.value + "\n";
				Debug.Log (s);
		}

		//Use to clear all stats on level entry.
		public void Reset ()
		{
				// Reset leaves levelId, worldId, levelType, bricksPlaced, highestWaveNumber and
				// spellsUsed unchanged. spellsUsed therefore keeps spells from earlier levels.
				levelComplete.value = false;
				levelWon.value = false;
				towerHeight.value = 0f;
				brickCount.value = 0;
				time.value = 0f;
				timesMagicUsed.value = 0;
				roofUpsideDown.value = false;
				moonDropped.value = false;
				finished.value = false;
				bricksDropped.value = 0;
				numberOfRotates.value = 0;
				waveNumber.value = 0; 
				// Requires a UserManager instance. This id is what the primaryUser conditions
				// compare against.
				primaryUser.value = MonoBehaviourSingleton<UserManager>.instance.currentUserIdModel.value;
				numPlayers.value = 0;
				gameQuit.value = false;
				isHost.value = false;
				medalCount.value = 0;
				// Health starts at maxHealth, which is the value the full-health achievements
				// require.
				health.value = Settings.game.maxHealth;
				maxIvyBricksConnected.value = 0;
				bubblesStabilized.value = 0;
				spellsPickedUp.value = 0;
				timeLeft.value = 0f;
				sessionCreated.value = false;
				sessionJoined.value = false;
				sessionTimedOut.value = false;
				sessionStarted.value = false;
				sessionFull.value = false;			
				sessionJoinTryCount.value = 0;
				eloScore.value = 0;
				eloScoreBracket.value = 0;
				eloScoreDelta.value = 0;
		}
}
