using System.Collections.Generic;

/// <summary>
/// A game of the debug auto build mode: a local game whose bricks are steered by an AI behaviour instead of a player.
/// </summary>
public class AutoBuildGameController : LocalGameController {
	
	private AbstractAIBehavior _aiBehavior;
	
	public AutoBuildGameController(string id, AbstractAIBehavior aiBehavior) : base(id, "AUTO_BUILD"){
		_aiBehavior = aiBehavior;
	}
	
	protected override void _Init(){
		if(customStateControllers == null){
			customStateControllers = new Dictionary<string, AbstractStateController>();
		}
		
		if(!customStateControllers.ContainsKey("GAME")){
			customStateControllers.Add("GAME", new AutoBuildGamePlayController(_aiBehavior));
		}
		
		base._Init();
	}
}
