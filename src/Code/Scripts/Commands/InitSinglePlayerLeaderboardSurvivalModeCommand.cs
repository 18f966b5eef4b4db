/*
 * Builds the single survival leaderboard world and appends it to a list the caller supplies.
 * Execute configures one leaderboard survival mode factory with an instant spell picker, random
 * bricks, drop speed 4, a floor, and a world curse spawner from SharedAgonyLeaderboardHelper. It
 * wraps that factory as mode LB_S and adds a WorldModel holding only this one mode.
 */
using UnityEngine;

using System.Collections.Generic;

public class InitSinglePlayerLeaderboardSurvivalModeCommand : AbstractCommand
{
	List<SelectModel> _singlePlayerLeaderboardWorlds;
	
	public InitSinglePlayerLeaderboardSurvivalModeCommand(List<SelectModel> singlePlayerLeaderboardWorlds) : base(null, null)
	{
		_singlePlayerLeaderboardWorlds = singlePlayerLeaderboardWorlds;
	}
	
	public override void Execute()
	{
		WorldModel model;
		List<SelectModel> modes = new List<SelectModel>();

		SinglePlayerLeaderboardSurvivalGameModeFactory i0 = new SinglePlayerLeaderboardSurvivalGameModeFactory(Settings.game.maxHealth);
		i0.spellPickerFactory = new InstantSpellPickerFactory(new string[] {"IVY","MINIBASE","PETRIFY"});
		i0.brickPickerFactory = new RandomNamedBrickPickerFactory();
		i0.dropSpeedControllerFactory = new DropSpeedControllerFactory(4);
		i0.floorFactory = new FloorFactory("FLOOR_LWS",12.5f);
		i0.worldCurseSpawnerFactory = SharedAgonyLeaderboardHelper.CreateSharedAgony();
		
		string regionName = "SURVIVAL";
		string worldName = "LBW";
		string worldNameTitle = "Survival Leaderboard World";
		
		modes.Add(new SinglePlayerLeaderboardGameModeModel("LB_S","Level 01",i0));
		
		// Uses the four-argument WorldModel constructor, without the trailing number the challenge
		// world passes.
		model = new WorldModel(regionName, worldName, worldNameTitle, modes);
		
		_singlePlayerLeaderboardWorlds.Add(model);
	}
}
