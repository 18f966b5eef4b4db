/*
 * Registers a fixed set of named achievements for one user with the AchievementManager singleton.
 * Execute builds one AllCompoundCondition per achievement and fills it with compare conditions,
 * then passes it to AddAchievement together with the user and an achievement name. Most conditions
 * are built on the user's GameStats models. MASTER_WIZARD also reads each single-player mode's
 * progress state, and MODE_MASTER reads the saved PlayerStats. Both achievement managers below run
 * this command from their userAdded handler, so the single-player game types and worlds must be
 * loaded before a user is added.
 */
using System.Collections.Generic;
using UnityEngine;
using VelraNix;

public class AddUserAchievementsCommand : AbstractCommand
{
		/// <summary>
		/// Taken from the user in the constructor; every per-game condition in Execute is built on
		/// the model fields of this one GameStats object.
		/// </summary>
		private GameStats _gameStats;
		/// <summary>
		/// The user every achievement is registered for; its id is also the value most achievements
		/// compare primaryUser against.
		/// </summary>
		private IUser _user;

		/// <summary>
		/// Both base arguments are null. The user's gameStats is read right here, so it must
		/// already be set when the command is created.
		/// </summary>
		public AddUserAchievementsCommand (IUser user) : base (null, null)
		{
				_user = user;
				_gameStats = _user.gameStats;
		}

		/// <summary>
		/// Each block follows the same steps: create the compound condition, add compare
		/// conditions, then register it. Bool and int thresholds are passed as plain values, while
		/// float thresholds are wrapped in a new DataModelFloat.
		/// </summary>
		public override void Execute ()
		{
				//Win a multiplayer game
				AllCompoundCondition mpConditions = new AllCompoundCondition (true, false);
				// All three checks apply to the same game: levelComplete true, levelType equal to
				// the literal MULTIPLAYER_ONLINE, and levelWon true.
				mpConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelComplete, true, ComparisonType.EQUAL, ValueDirection.NONE));
				mpConditions.AddCompareCondition (new CompareConditionString (_gameStats.levelType, "MULTIPLAYER_ONLINE", ComparisonType.EQUAL, ValueDirection.NONE));
				mpConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("MATCH_WINNER", mpConditions));

				//Reach 66 bricks
				AllCompoundCondition buildBricksConditions = new AllCompoundCondition (true, false);
				// primaryUser must equal this user's id. GameStats.Reset fills primaryUser from
				// UserManager's current user id on level entry, so only games where this user was
				// primary can qualify.
				buildBricksConditions.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
                buildBricksConditions.AddCompareCondition(new CompareConditionString(_gameStats.levelType, "SINGLE_PLAYER_LEADERBOARD", ComparisonType.EQUAL, ValueDirection.NONE));
				// brickCount must be 66 or more: 65 fails and 66 passes. The level type must also
				// be the leaderboard one.
				buildBricksConditions.AddCompareCondition (new CompareConditionInt (_gameStats.brickCount, 66, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("BRICK_STACKER", buildBricksConditions));

				//Complete all single player levels
				List<WorldModel> worlds = new List<WorldModel> ();

                // Gathers the worlds of the first game type whose type is SINGLE_PLAYER, then
                // breaks. If no type matches, the list stays empty and MASTER_WIZARD gets no
                // per-mode checks, only its three base conditions.
                foreach (SelectModel model in Singleton<GameTypeAndModeManager>.instance.gameTypes)
				{
					// Direct cast: an entry in gameTypes that is not a GameTypeModel throws
					// InvalidCastException here, which aborts the whole Execute.
					GameTypeModel gameType = (GameTypeModel)model;
                    if (gameType.type == "SINGLE_PLAYER")
                    {
                        foreach (SelectModel worldToAdd in gameType.worlds)
						{
							// The as cast turns an entry that is not a WorldModel into null, and
							// that null is added as is. The loop below would then throw when it
							// reads gameModes.
							worlds.Add (worldToAdd as WorldModel);
						}

						break;
					}
				}

				// Base conditions for MASTER_WIZARD: this user is primary, the level was won, and
				// it is single player. The loop below appends one more check per mode.
				AllCompoundCondition spMasterConditions = new AllCompoundCondition (true, false);
				spMasterConditions.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				spMasterConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
                spMasterConditions.AddCompareCondition(new CompareConditionString(_gameStats.levelType, "SINGLE_PLAYER", ComparisonType.EQUAL, ValueDirection.NONE));

				// Adds one COMPLETED check for every mode of every collected world, so the
				// condition count follows the content. For example, 5 worlds of 4 modes each give
				// 3 + 20 = 23 conditions. These checks read each mode's progressModel.state, not
				// GameStats.
				foreach (WorldModel worldModel in worlds)
				{
					foreach (SelectModel modeModel in worldModel.gameModes)
					{
						// A mode that is not an AbstractSinglePlayerGameModeModel becomes null
						// here, and the next line then throws NullReferenceException.
						AbstractSinglePlayerGameModeModel gameMode = modeModel as AbstractSinglePlayerGameModeModel;
						spMasterConditions.AddCompareCondition (new CompareConditionString (gameMode.progressModel.state, "COMPLETED", ComparisonType.EQUAL, ValueDirection.NONE));
					}
				}

				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("MASTER_WIZARD", spMasterConditions));

				//Build 20 bricks in world 2
				AllCompoundCondition stoneworkConditions = new AllCompoundCondition (true, false);
				// The level must be completed, not necessarily won.
				stoneworkConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelComplete, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// worldId must be exactly 2 and brickCount at least 20 in that same completed
				// level: 19 bricks fail and 20 pass.
				stoneworkConditions.AddCompareCondition (new CompareConditionInt (_gameStats.worldId, 2, ComparisonType.EQUAL, ValueDirection.NONE));
				stoneworkConditions.AddCompareCondition (new CompareConditionInt (_gameStats.brickCount, 20, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("ARCHITECT", stoneworkConditions));

				//Win level SP_24 with a tower no higher than 4.2
				AllCompoundCondition levelPassConditions = new AllCompoundCondition (true, false);
				// Only the primary user winning level SP_24 counts.
				levelPassConditions.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				levelPassConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				levelPassConditions.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "SP_24", ComparisonType.EQUAL, ValueDirection.NONE));
				// towerHeight must be at most 4.2: a height of exactly 4.2 passes and 4.21 fails.
				// The threshold is a fresh DataModelFloat that is given its value in the object
				// initializer.
				levelPassConditions.AddCompareCondition (new CompareConditionFloat (_gameStats.towerHeight, new DataModelFloat (false) { value = 4.2f }, ComparisonType.LESS_THAN_OR_EQUAL, ValueDirection.DESCENDING));
				Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("SAVE_SOME_ROOM", levelPassConditions));

				//Win level SS_18 with no magic used
				AllCompoundCondition noSpellConditions = new AllCompoundCondition (true, false);
				noSpellConditions.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				noSpellConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				noSpellConditions.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "SS_18", ComparisonType.EQUAL, ValueDirection.NONE));
				// timesMagicUsed must be exactly 0. Reset sets it back to 0 on level entry, so one
				// use of magic in that level blocks it.
				noSpellConditions.AddCompareCondition (new CompareConditionInt (_gameStats.timesMagicUsed, 0, ComparisonType.EQUAL, ValueDirection.NONE));
                Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("BIGGER_THAN_MAGIC", noSpellConditions));

				//Win the normal race within 80 seconds without dropping a brick
				AllCompoundCondition sprintConditions = new AllCompoundCondition (true, false);
				sprintConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelComplete, true, ComparisonType.EQUAL, ValueDirection.NONE));
				sprintConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// No primaryUser check is made here, unlike the single-player level achievements.
				sprintConditions.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "RACE_NORMAL", ComparisonType.EQUAL, ValueDirection.NONE));
				// No bricks dropped and a time of at most 80 seconds: a run of 79.5 passes, and
				// 80.1 fails.
				sprintConditions.AddCompareCondition (new CompareConditionInt (_gameStats.bricksDropped, 0, ComparisonType.EQUAL, ValueDirection.NONE));
				sprintConditions.AddCompareCondition (new CompareConditionFloat (_gameStats.time, new DataModelFloat (false) { value = 80f }, ComparisonType.LESS_THAN_OR_EQUAL, ValueDirection.DESCENDING));
                Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("SPEED_PRECISION", sprintConditions));
				
				//Win an online survival game with no magic used
				AllCompoundCondition bonusConditions = new AllCompoundCondition (true, false);
				bonusConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelComplete, true, ComparisonType.EQUAL, ValueDirection.NONE));
				bonusConditions.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				bonusConditions.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "SURVIVAL_NORMAL", ComparisonType.EQUAL, ValueDirection.NONE));
				// Both levelId SURVIVAL_NORMAL and levelType MULTIPLAYER_ONLINE must hold, so the
				// same level id played in another level type does not count.
				bonusConditions.AddCompareCondition (new CompareConditionString (_gameStats.levelType, "MULTIPLAYER_ONLINE", ComparisonType.EQUAL, ValueDirection.NONE));
				bonusConditions.AddCompareCondition (new CompareConditionInt (_gameStats.timesMagicUsed, 0, ComparisonType.EQUAL, ValueDirection.NONE));
                Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("SHOW_OFF", bonusConditions));
				
				//An upside down roof in world 0
				AllCompoundCondition trickConditions = new AllCompoundCondition (true, true);
				// No user or result check: only worldId 0 and the roofUpsideDown flag are
				// compared.
				trickConditions.AddCompareCondition (new CompareConditionInt (_gameStats.worldId, 0, ComparisonType.EQUAL, ValueDirection.NONE));
				trickConditions.AddCompareCondition (new CompareConditionBool (_gameStats.roofUpsideDown, true, ComparisonType.EQUAL, ValueDirection.NONE));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("TRICKSTER", trickConditions));

				//Survive 8 waves
				AllCompoundCondition survivorConditions = new AllCompoundCondition (true, false);
				// finished must be false at the same time that waveNumber is 8 or more. Reaching
				// wave 8 with finished true does not meet it.
				survivorConditions.AddCompareCondition (new CompareConditionBool (_gameStats.finished, false, ComparisonType.EQUAL, ValueDirection.NONE));
				survivorConditions.AddCompareCondition (new CompareConditionInt (_gameStats.waveNumber, 8, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("SURVIVOR", survivorConditions));

				//Drop the moon in world 1
				AllCompoundCondition moonlightConditions = new AllCompoundCondition (true, false);
				// No user check: any game in world 1 where moonDropped is true meets it.
				moonlightConditions.AddCompareCondition (new CompareConditionInt (_gameStats.worldId, 1, ComparisonType.EQUAL, ValueDirection.NONE));
				moonlightConditions.AddCompareCondition (new CompareConditionBool (_gameStats.moonDropped, true, ComparisonType.EQUAL, ValueDirection.NONE));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("IN_THE_MOONLIGHT", moonlightConditions));
				
				AllCompoundCondition spellConditions = new AllCompoundCondition (true, false);

				// All three checks read the spellsUsed list, which GameStats.AddSpellsUsed appends
				// to. The regular set goes to CompareConditionList, and the super and super duper
				// sets go to CompareConditionAnyList. Each receives a new List copied from the
				// SpellName collection.
				spellConditions.AddCompareCondition (new CompareConditionList (_gameStats.spellsUsed, new List<string> (SpellName.REGULAR_SPELLS)));
				spellConditions.AddCompareCondition (new CompareConditionAnyList (_gameStats.spellsUsed, new List<string> (SpellName.SUPER_SPELLS)));
				spellConditions.AddCompareCondition (new CompareConditionAnyList (_gameStats.spellsUsed, new List<string> (SpellName.SUPER_DUPER_SPELLS)));

				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("ALLROUND_MAGICIAN", spellConditions));

				//Achievement for gaining a total number of medals
                GameTypeModel gameType1 = Singleton<GameTypeAndModeManager>.instance.GetGameTypeByType("SINGLE_PLAYER");
				// Index 1 is the second world; its medalCost is the BABY_STEPS threshold.
				WorldModel secondWorld = (WorldModel)gameType1.worlds [1];
				AllCompoundCondition baby_steps = new AllCompoundCondition (true, true);
                baby_steps.AddCompareCondition(new CompareConditionString(_gameStats.levelType, "SINGLE_PLAYER", ComparisonType.EQUAL, ValueDirection.NONE));
				baby_steps.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				baby_steps.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// medalCount must be at least the second world's medalCost. With a cost of 12, a
				// count of 11 fails and 12 passes. The cost is read when this line runs, so a
				// later change to medalCost is not seen.
				baby_steps.AddCompareCondition (new CompareConditionInt (_gameStats.medalCount, secondWorld.medalCost, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("BABY_STEPS", baby_steps));

				WorldModel thirdWorld = (WorldModel)gameType1.worlds [2];
				AllCompoundCondition doing_good = new AllCompoundCondition (true, true);
                doing_good.AddCompareCondition(new CompareConditionString(_gameStats.levelType, "SINGLE_PLAYER", ComparisonType.EQUAL, ValueDirection.NONE));
				doing_good.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				doing_good.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// The same checks as BABY_STEPS, but with the medalCost of the world at index 2.
				doing_good.AddCompareCondition (new CompareConditionInt (_gameStats.medalCount, thirdWorld.medalCost, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("DOING_GOOD", doing_good));

				WorldModel fourthWorld = (WorldModel)gameType1.worlds [3];
				AllCompoundCondition on_the_right_track = new AllCompoundCondition (true, true);
                on_the_right_track.AddCompareCondition(new CompareConditionString(_gameStats.levelType, "SINGLE_PLAYER", ComparisonType.EQUAL, ValueDirection.NONE));
				on_the_right_track.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				on_the_right_track.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// The same checks again, this time with the medalCost of the world at index 3.
				on_the_right_track.AddCompareCondition (new CompareConditionInt (_gameStats.medalCount, fourthWorld.medalCost, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("ON_THE_RIGHT_TRACK", on_the_right_track));

				WorldModel fithWorld = (WorldModel)gameType1.worlds [4];
				AllCompoundCondition almost_there = new AllCompoundCondition (true, true);
                almost_there.AddCompareCondition(new CompareConditionString(_gameStats.levelType, "SINGLE_PLAYER", ComparisonType.EQUAL, ValueDirection.NONE));
				almost_there.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				almost_there.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// The last medal tier uses the world at index 4, the highest index read from this
				// game type.
				almost_there.AddCompareCondition (new CompareConditionInt (_gameStats.medalCount, fithWorld.medalCost, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("ALMOST_THERE", almost_there));
				
				//Win an online game in world 1 with 1 hit point remaining
				AllCompoundCondition close_call = new AllCompoundCondition (true, false);
                close_call.AddCompareCondition(new CompareConditionString(_gameStats.levelType, "MULTIPLAYER_ONLINE", ComparisonType.EQUAL, ValueDirection.NONE));
				close_call.AddCompareCondition (new CompareConditionInt (_gameStats.worldId, 1, ComparisonType.EQUAL, ValueDirection.NONE));
				close_call.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// health must be exactly 1 after an online win in world 1: 0 or 2 both fail.
				close_call.AddCompareCondition (new CompareConditionInt (_gameStats.health, 1, ComparisonType.EQUAL, ValueDirection.NONE));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("CLOSE_CALL", close_call));
				
				//Place 99 bricks in leaderboard mode
				AllCompoundCondition ninety_nine_bricks = new AllCompoundCondition (true, false);
				ninety_nine_bricks.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				ninety_nine_bricks.AddCompareCondition (new CompareConditionString (_gameStats.levelType, "SINGLE_PLAYER_LEADERBOARD", ComparisonType.EQUAL, ValueDirection.NONE));
				// This is the BRICK_STACKER pattern with a threshold of 99: 98 bricks fail and 99
				// pass.
				ninety_nine_bricks.AddCompareCondition (new CompareConditionInt (_gameStats.brickCount, 99, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement ("NINETY_NINE_BRICKS", ninety_nine_bricks));

				//Connect 7 ivy bricks
				AllCompoundCondition green_fingers = new AllCompoundCondition (true, false);
				// No user, level or result checks: maxIvyBricksConnected at 7 or more is the only
				// condition.
				green_fingers.AddCompareCondition (new CompareConditionInt (_gameStats.maxIvyBricksConnected, 7, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("GREEN_FINGERS", green_fingers));

				//Place 99 bricks in leaderboard mode with full health
				AllCompoundCondition perfect_start = new AllCompoundCondition (true, false);
				perfect_start.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				perfect_start.AddCompareCondition (new CompareConditionString (_gameStats.levelType, "SINGLE_PLAYER_LEADERBOARD", ComparisonType.EQUAL, ValueDirection.NONE));
				// health must equal Settings.game.maxHealth as read now. Reset also sets health to
				// that value on level entry, so health must still be at its starting value when
				// the other checks are met.
				perfect_start.AddCompareCondition (new CompareConditionInt (_gameStats.health, Settings.game.maxHealth, ComparisonType.EQUAL, ValueDirection.NONE));
				perfect_start.AddCompareCondition (new CompareConditionInt (_gameStats.brickCount, 99, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
                Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("PERFECT_START", perfect_start));

				//Win level SS_20 with full health
				AllCompoundCondition ultimate_wizard = new AllCompoundCondition (true, false);
				ultimate_wizard.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				ultimate_wizard.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "SS_20", ComparisonType.EQUAL, ValueDirection.NONE));
				ultimate_wizard.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// The same full-health check as PERFECT_START, here combined with winning SS_20.
				ultimate_wizard.AddCompareCondition (new CompareConditionInt (_gameStats.health, Settings.game.maxHealth, ComparisonType.EQUAL, ValueDirection.NONE));
				Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("ULTIMATE_WIZARD", ultimate_wizard));

				//Stabilise at least 5 bubbles
				AllCompoundCondition you_stay_there = new AllCompoundCondition (true, false);
				// Only bubblesStabilized at 5 or more is compared; 4 fails.
				you_stay_there.AddCompareCondition (new CompareConditionInt (_gameStats.bubblesStabilized, 5, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.ASCENDING));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("YOU_STAY_THERE", you_stay_there));
				
				//Win level SS_15 without rotating
				AllCompoundCondition no_need_to_rotate = new AllCompoundCondition (true, false);
				no_need_to_rotate.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				no_need_to_rotate.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "SS_15", ComparisonType.EQUAL, ValueDirection.NONE));
				no_need_to_rotate.AddCompareCondition (new CompareConditionBool (_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// numberOfRotates must be at most 0. Since Reset starts the counter at 0, this
				// means no rotation at all in that level.
				no_need_to_rotate.AddCompareCondition (new CompareConditionInt (_gameStats.numberOfRotates, 0, ComparisonType.LESS_THAN_OR_EQUAL, ValueDirection.NONE));
				Singleton<AchievementManager>.instance.AddAchievement (_user, new Achievement ("NO_NEED_TO_ROTATE", no_need_to_rotate));

				//Win level SS_10 with full health without picking up any spells
				AllCompoundCondition like_a_glove = new AllCompoundCondition (true, false);
				like_a_glove.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				like_a_glove.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "SS_10", ComparisonType.EQUAL, ValueDirection.NONE));
				like_a_glove.AddCompareCondition (new CompareConditionInt (_gameStats.health, Settings.game.maxHealth, ComparisonType.EQUAL, ValueDirection.NONE));
				like_a_glove.AddCompareCondition (new CompareConditionBool(_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// spellsPickedUp must be at most 0, so picking up any spell in SS_10 rules it out,
				// even at full health.
				like_a_glove.AddCompareCondition (new CompareConditionInt(_gameStats.spellsPickedUp, 0, ComparisonType.LESS_THAN_OR_EQUAL, ValueDirection.NONE));
				Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("LIKE_A_GLOVE", like_a_glove));

				//Win level SR_18 with at least 52 seconds left
				AllCompoundCondition think_fast = new AllCompoundCondition (true, false);
				think_fast.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				think_fast.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "SR_18", ComparisonType.EQUAL, ValueDirection.NONE));
				think_fast.AddCompareCondition (new CompareConditionBool(_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
				// timeLeft must be at least 52: 52.0 passes and 51.9 fails. This is the only float
				// check that uses ValueDirection.FREE rather than DESCENDING.
				think_fast.AddCompareCondition (new CompareConditionFloat(_gameStats.timeLeft, new DataModelFloat (false) { value = 52f }, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.FREE));
                Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("THINK_FAST", think_fast));
				
				//Win a game in each Game Mode
				if (_user == MonoBehaviourSingleton<UserManager>.instance.currentUser)
				{
					AllCompoundCondition mode_master = new AllCompoundCondition(true, true);
					mode_master.AddCompareCondition(new CompareConditionString(_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
					mode_master.AddCompareCondition(new CompareConditionBool(_gameStats.levelWon, true, ComparisonType.EQUAL, ValueDirection.NONE));
					mode_master.AddCompareCondition(new CompareConditionString(_gameStats.levelType, "MULTIPLAYER_ONLINE", ComparisonType.EQUAL, ValueDirection.NONE));
					
					// The saved model under the key PS supplies the per-mode win counts.
					PlayerStats playerStats = Singleton<SaveDataManager>.instance.GetSaveModel<PlayerStats>("PS");
					// One win check per pair from these two arrays, 3 × 3 = 9 checks. Together
					// with the three base checks, MODE_MASTER has 12 conditions.
					string[] difficultyModels = new string[] {"RACE", "PUZZLE", "SURVIVAL"};
					string[] stats = new string[]{"EASY", "NORMAL", "PRO"};
					
					foreach (string difficultyModel in difficultyModels)
					{
						foreach (string stat in stats)
						{
							// Called in order (RACE, EASY), (RACE, NORMAL), (RACE, PRO), then the
							// next entry. The won field of each result needs a value of 1 or more.
							GamePlayStats tmpGamePlayStats = playerStats.GetGamePlayStats(difficultyModel, stat);
							CompareConditionInt winCondition = new CompareConditionInt (tmpGamePlayStats.won, 1, ComparisonType.GREATER_THAN_OR_EQUAL, ValueDirection.FREE);
							mode_master.AddCompareCondition(winCondition);
						}	
					}
					
					Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("MODE_MASTER", mode_master));
				}
				
				//Complete level SS_06 without using any magic
				AllCompoundCondition bare_bones = new AllCompoundCondition (true, false);
				bare_bones.AddCompareCondition (new CompareConditionString (_gameStats.primaryUser, _user.id, ComparisonType.EQUAL, ValueDirection.NONE));
				bare_bones.AddCompareCondition (new CompareConditionBool (_gameStats.levelComplete, true, ComparisonType.EQUAL, ValueDirection.NONE));
				bare_bones.AddCompareCondition (new CompareConditionString (_gameStats.levelId, "SS_06", ComparisonType.EQUAL, ValueDirection.NONE));
				bare_bones.AddCompareCondition (new CompareConditionInt (_gameStats.timesMagicUsed, 0, ComparisonType.EQUAL, ValueDirection.NONE));
				Singleton<AchievementManager>.instance.AddAchievement(_user, new Achievement("BARE_BONES", bare_bones));

				// Reports success once every registration is done. An exception thrown earlier in
				// Execute ends it before this line, so no completion is reported in that case.
				_CommandDone(SUCCESS, null);
		}
}
