/*
 * A popup effect whose popup is an ExplanationPopup built from the stored explanation id and
 * controller list.
 */
using System.Collections.Generic;

public class ShowExplanationEffect : AbstractShowPopupEffect
{
	public ShowExplanationEffect (string explanationId, List<AbstractGameController> gameControllers)
	{
		_explanationId = explanationId;
		_gameControllers = gameControllers;
	}
	public override AbstractEffect Clone ()
	{
		// The clone shares the same controller list instance; it is not copied.
		return new ShowExplanationEffect (_explanationId, _gameControllers);
	}
	protected override BasePopup _CreatePopup ()
	{
		return new ExplanationPopup (_explanationId, _gameControllers);
	}
	private string _explanationId;
	private List<AbstractGameController> _gameControllers;
}
