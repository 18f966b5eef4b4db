/*
 * Runs numberOfInstances AI-only games, each with id "AI n" and wizard id n, using a local spawner
 * and the default spell caster, starting in PLAY. The first CONTINUE sends every game to bask
 * under the AUTOBUILD id; a later one switches the global state to START.
 */
using System;
using UnityEngine;

public class AutoBuildGameTypeController : AbstractGameTypeController{
	
	protected InputActionLayer _inputLayer;
	
	/// <summary>
	/// Rejects counts below 1 before any controller is created. The game mode's Setup runs only
	/// after every controller has been added.
	/// </summary>
	public AutoBuildGameTypeController(int numberOfInstances, AbstractGameMode gameMode) : base(gameMode){
		if(numberOfInstances < 1){
			throw new Exception("numberOfInstances should be at least 1");
		}
		_SetWorldObjectSpawner(new LocalWorldObjectSpawner());
		_spellCaster = new DefaultSpellCaster();
		for(int i = 0; i < numberOfInstances; i++){
			_SetupGameController(i, numberOfInstances, "AI "+i, i);
		}	
		_gameMode.Setup();
	}
	
	/**
	 * called when the controller is no longer needed
	 */
	public override void Cleanup(){
		base.Cleanup();
		if(_inputLayer != null){
			_inputLayer.action -= _HandleAction;
		}
	}
	
	public override void StartGame(){
		base.StartGame();
		_inputLayer = Singleton<InputActionManager>.instance.inputLayer;
		_inputLayer.action += _HandleAction;
	}
	
	protected override AbstractGameController _CreateGameController(string id){
		AbstractAIBehavior aiBehaviorBrick = new AutoBuildAIBehavior();
		return new AutoBuildGameController(id, aiBehaviorBrick);
	}
	
	protected override string _GetStartState(){
		return "PLAY";
	}
	
	/// <summary>
	/// Replaces the base pause and continue handling. Only a positive CONTINUE is acted on, and the
	/// result depends on whether _finishGame is already set.
	/// </summary>
	protected override void _HandleAction(string actionId, float value){
		if(actionId == "CONTINUE" && value > 0f){
			if(!_finishGame){
				foreach(AbstractGameController gameController in _gameControllers.Values){
					gameController.GoToBask(new float[]{ 0 }, new string[]{"AUTOBUILD"});
				}
				_finishGame = true;
			} else {
				Singleton<StateManager>.instance.ChangeState("START", new string[]{"AUTOBUILD"});
			}
		}
	}
}
