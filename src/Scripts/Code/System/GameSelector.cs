/*
 * Holds the registered game types as a tree of game types, worlds and game modes (levels), and
 * answers lookups over it. Most methods walk all three levels in order and return the first match.
 * Others count completed single-player levels as medals and unlock a world's locked levels once
 * the medal count reaches that world's cost.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class GameTypeAndModeManager : Singleton<GameTypeAndModeManager>{

	public GameTypeAndModeManager()
	{
		gameTypes=new List<SelectModel>();
	}

	public List<SelectModel> gameTypes{get;private set;}

	//This comes from the select scene...

	public void RegisterGameType(GameTypeModel gameType)
	{
		// Duplicates are not checked, and lookups return the first match in registration order.
		gameTypes.Add(gameType);
	}

    /// <summary>
    /// A node whose id matches but is not a T is skipped, and the search goes on, so a later node
    /// with the same id and the right type can still be returned.
    /// </summary>
    public T GetSelectModelById<T> (string ID) where T : SelectModel
	{
		for(int gameTypeIndex=0;gameTypeIndex<gameTypes.Count;gameTypeIndex++)
		{
            SelectModel gameType = gameTypes[gameTypeIndex];

            if (gameType is GameTypeModel)
            {
                if (gameType.id == ID)
                {
                    if (gameType is T)
                        return (T) (object) gameType;
                }

                GameTypeModel gameTypeModel =  gameType as GameTypeModel;

                for(int worldIndex=0;worldIndex<gameTypeModel.worlds.Count;worldIndex++)
                {
                    SelectModel world = gameTypeModel.worlds[worldIndex];

                    if (world.id == ID)
                    {
                        if (world is T)
                            return (T) (object) world;
                    }

                    // Every world entry is treated as a WorldModel here, with its gameModes list
                    // read directly.
                    WorldModel worldModel = world as WorldModel;

                    for (int levelIndex = 0; levelIndex < worldModel.gameModes.Count; levelIndex++)
                    {
                        SelectModel level = worldModel.gameModes[levelIndex];

                        if (level.id == ID)
                        {
                            if (level is T)
                                return (T) (object) level;
                        }
                    }
                }
            }

        }

        return null;
    }

	/// <summary>
	/// Returns the level after ID in its world, or else the first level of the next world in the
	/// same game type. With worlds A[a1,a2] and B[b1], a2 gives b1, but b1 gives null because there
	/// is no next world.
	/// </summary>
	public GameModeModel GetNextGameModeModelById (string ID)
	{
		for(int gameTypeIndex=0;gameTypeIndex<gameTypes.Count;gameTypeIndex++)
		{
			SelectModel gameType=gameTypes[gameTypeIndex];
			
			if(gameType is GameTypeModel)
			{
				GameTypeModel gameTypeModel=gameType as GameTypeModel;
				
				for(int worldIndex=0;worldIndex<gameTypeModel.worlds.Count;worldIndex++)
				{
					SelectModel world=gameTypeModel.worlds[worldIndex];

					WorldModel worldModel=world as WorldModel;
					
					for(int levelIndex=0;levelIndex<worldModel.gameModes.Count;levelIndex++)
					{
						SelectModel level=worldModel.gameModes[levelIndex];
						
						if(level.id==ID) 
						{
							if(levelIndex+1<worldModel.gameModes.Count)
							{								
								return worldModel.gameModes[levelIndex+1] as GameModeModel;
							}
							else
							{
								//advance to the next world
								if(worldIndex+1<gameTypeModel.worlds.Count)
								{
									WorldModel nextWorld=gameTypeModel.worlds[worldIndex+1] as WorldModel;

									// A next world with no levels yields null instead of skipping
									// ahead to a later world.
									if(nextWorld.gameModes==null || nextWorld.gameModes.Count==0)
									{
										return null;
									}

									GameModeModel model= nextWorld.gameModes[0] as GameModeModel;
									
									return model;									
								}
							}							
						}
					}									
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Works only inside one game type, so the last world of a type gives null even if another type
	/// follows.
	/// </summary>
	public WorldModel GetNextGameWorldModelById (string ID)
	{
		for(int gameTypeIndex=0;gameTypeIndex<gameTypes.Count;gameTypeIndex++)
		{
			SelectModel gameType=gameTypes[gameTypeIndex];
			if(gameType is GameTypeModel)
			{
				GameTypeModel gameTypeModel=gameType as GameTypeModel;
				
				for(int worldIndex=0;worldIndex<gameTypeModel.worlds.Count;worldIndex++)
				{
					SelectModel world=gameTypeModel.worlds[worldIndex];

					if(world.id==ID)													
					{	
						if(worldIndex+1<gameTypeModel.worlds.Count)
						{	
							return gameTypeModel.worlds[worldIndex+1] as WorldModel;						
						}	
					}
				}
			}
		}

		return null;
	}

	//use this to unlock levels. used to unlock medal break levels.
	public void UnlockLevelsCurrentUser()
	{
		// The medal count is taken once, before any unlock.
		int medalCount=GetMedalCountCurrentUser();
		
		foreach(SelectModel gameTypeModel in gameTypes)
		{
			if((gameTypeModel as GameTypeModel).type=="SINGLE_PLAYER")
			{
				foreach(WorldModel worldModel in (gameTypeModel as GameTypeModel).worlds)
				{					
					//if they have enough medals, then unlock defaulter levels
					if(medalCount>=worldModel.medalCost)
					{
						// A world unlocks once the count reaches its cost: with 5 medals, a cost
						// of 5 unlocks and a cost of 6 does not. Only levels in the LOCKED state
						// are changed.
						for(int index=0;index<worldModel.gameModes.Count;index++)
						{						
							AbstractSinglePlayerGameModeModel singlePlayerModel=worldModel.gameModes[index] as AbstractSinglePlayerGameModeModel;
							
							if(singlePlayerModel.progressModel.state.value=="LOCKED")
							{
								singlePlayerModel.UnlockLevel();
							}
						}	
					}											
				}
			}
		}
	}

	public int GetMedalCountCurrentUser()
	{
		int count=0;

		foreach(SelectModel gameTypeModel in gameTypes)
		{
			if((gameTypeModel as GameTypeModel).type=="SINGLE_PLAYER")
			{
				foreach(WorldModel worldModel in (gameTypeModel as GameTypeModel).worlds)
				{
					for(int index=0;index<worldModel.gameModes.Count;index++)
					{						
						AbstractSinglePlayerGameModeModel singlePlayerModel=worldModel.gameModes[index] as AbstractSinglePlayerGameModeModel;
							
						// Levels with no progress model are skipped, and each COMPLETED level
						// counts as one medal.
						if(singlePlayerModel.progressModel!=null && singlePlayerModel.progressModel.state.value=="COMPLETED")
						{
							count++;
						}
					}
				}
			}
		}

		return count;
	}

	public GameTypeModel GetGameTypeByType(string type)
	{
		foreach(SelectModel gameType in gameTypes)
		{
			if((gameType as GameTypeModel).type==type)
			{
				return gameType as GameTypeModel;
			}
		}
		
		return null;
	}

	//Return the number of medals, which is the number of levels.
	public int GetNumMedals()
	{
		int numMedals=0;

		foreach(SelectModel gameTypeModel in gameTypes)
		{
			if((gameTypeModel as GameTypeModel).type=="SINGLE_PLAYER")
			{
				foreach(WorldModel worldModel in (gameTypeModel as GameTypeModel).worlds)
				{
					numMedals+=worldModel.gameModes.Count;
				}
			}
		}

		return numMedals;
	}

	/// <summary>
	/// The index is the world's position within its own game type, not a global one, and -1 means
	/// no level has that id.
	/// </summary>
	public int GetWorldIndexByLevelID(string levelID)
	{
		foreach(SelectModel gameTypeModel in gameTypes)
		{		
			for(int index=0;index<(gameTypeModel as GameTypeModel).worlds.Count;index++)
			{
				foreach(SelectModel selectModel in ((gameTypeModel as GameTypeModel).worlds[index] as WorldModel).gameModes)
				{
					if(selectModel.id==levelID)
					{
						return index;
					}
				}
			}
		}
		
		return -1;
	}

	/// <summary>
	/// The index is the level's position within its world, and -1 means it was not found.
	/// </summary>
	public int GetLevelIndexByLevelID(string levelID)
	{
		foreach(SelectModel gameTypeModel in gameTypes)
		{		
			foreach(WorldModel worldModel in (gameTypeModel as GameTypeModel).worlds)
			{
				for(int index=0;index<worldModel.gameModes.Count;index++)
				{
					if(worldModel.gameModes[index].id==levelID)
					{
						return index;
					}
				}
			}
		}
		
		return -1;
	}

	/// <summary>
	/// Same search as GetGameTypeByType, but with a direct cast instead of as.
	/// </summary>
	public GameTypeModel GetGameTypeModelByType(string type)
	{
		foreach(SelectModel model in gameTypes)
		{
			if(((GameTypeModel)model).type==type)
			{
				return (GameTypeModel)model;
			}
		}

		return null;
	}

}
