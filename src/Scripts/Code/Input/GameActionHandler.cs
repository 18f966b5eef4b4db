/*
 * Turns input actions into brick and spell commands for one player. It subscribes to an input
 * layer and keeps only the actions whose id ends in the player model's current value, then sends
 * each one to BrickControl or SpellControl. Cleanup must be called to drop the subscription.
 */
using UnityEngine;

public class GameActionHandler:IInjectable,IInputActionLayerInjectable,ICleanup
{
	private DataModelString _playerModel;

	private BrickControl _brickControl;
	private SpellControl _spellControl;

	private InputActionLayer _inputLayer;
	
	public GameActionHandler(DataModelString playerModel,BrickControl brickControl,SpellControl spellControl=null)
	{
		_playerModel=playerModel;
		_brickControl=brickControl;
		_spellControl=spellControl;
		
		// Starts on input layer 0 until SetInputActionLayer swaps it.
		_inputLayer=Singleton<InputActionManager>.instance.GetExistingInputLayer(0);		

		_inputLayer.action+=_HandleAction;	
	}
	
	public void Cleanup ()
	{
		if(_inputLayer!=null)
		{
			_inputLayer.action-=_HandleAction;
		}
	}

	public void SetInputActionLayer (InputActionLayer inputActionLayer)
	{
		// The old layer is unsubscribed first, so after a swap actions are not handled twice.
		if(_inputLayer!=null)
		{
			_inputLayer.action-=_HandleAction;
		}

		_inputLayer=inputActionLayer;

		_inputLayer.action+=_HandleAction;
	}
	private void _HandleHorizontal(float value)
	{
		_Move(value);
	}
	
	private void _HandleVertical(float value)
	{	
		// Only a negative value drops the brick, at its magnitude: -0.5 becomes MoveDown(0.5).
		// Zero or a positive value sends 0.
		if(value>0)
		{
			_MoveDown(0);
		}
		else if(value<0)
		{
			_MoveDown(-value);
		}
		else
		{
			_MoveDown(0);
		}
	}
	
	private void _Move(float value)
	{
		_brickControl.MoveHorizontal(value);
	}

	private void _Nudge(float value)
	{
		_brickControl.NudgeHorizontal(value);
	}
	
	private  void _MoveDown(float value)
	{		
		_brickControl.MoveDown(value);
	}
	
	private void _Rotate(float value)
	{
		_brickControl.Rotate(value);
	}

	private void _ActivateSpell ()
	{
		if (_spellControl != null)
		{
			_spellControl.Activate();
		}
	}

	private void _ActivateSpellDark ()
	{
		if (_spellControl != null)
		{
			_spellControl.ActivateDark();
		}
	}
	
	private void _HandleAction(string actionId,float value)
	{
		// The player value is read on each action, so if it changes, the handler follows at once.
		// For example, a value of "2" matches "HORIZONTAL2".
		if(actionId=="HORIZONTAL"+_playerModel.value)
		{
			_HandleHorizontal(value);
		}
		else if(actionId=="VERTICAL"+_playerModel.value)
		{
			_HandleVertical(value);
		}			
		else if(actionId=="MOVE_LEFT"+_playerModel.value)
		{
			_Move(-value);
		}
		else if(actionId=="MOVE_RIGHT"+_playerModel.value)
		{
			_Move(value);
		}
		else if(actionId=="NUDGE_LEFT"+_playerModel.value && value>0)
		{
			_Nudge(-1);
		}
		else if(actionId=="NUDGE_RIGHT"+_playerModel.value && value>0)
		{
			_Nudge(1);
		}
		else if(actionId=="ROTATE_LEFT"+_playerModel.value)
		{
			_Rotate(value);
		}
		else if(actionId=="ROTATE_RIGHT"+_playerModel.value)
		{
			// Right rotation negates the value, so both directions share one Rotate call.
			_Rotate(-value);
		}
		else if(actionId=="DROP_DOWN"+_playerModel.value)
		{
			_MoveDown(value);
		}
		else if(actionId=="ACTIVATE_SPELL"+_playerModel.value && value>0)
		{
			_ActivateSpell();
		}
        else if(actionId=="ACTIVATE_SPELL_DARK"+_playerModel.value && value>0)
        {
            _ActivateSpellDark();
        }
	}
}
