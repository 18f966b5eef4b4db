/*
 * Binds gamepad controls to game actions for one input method. Execute builds a list of
 * InputMapping pairs, each made by one of two _MapInputToAction overloads that append
 * _controllerId to both the input id and the action id. It then passes every pair to
 * InputManager.MapInput in list order and reports SUCCESS. The table is many-to-many: Action4
 * alone feeds START_AUTO_BUILD, PLAYER_OVERVIEW, OPEN_STORE, INVITE and ANY_BUTTON. ROTATE_RIGHT
 * is fed by DPadUp, RightTrigger and Action1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using InControl;

public class MapControllerInputCommand : AbstractCommand 
{
    private InputManager _inputManager;
    private AbstractInputMethod _inputMethod;
    /// <summary>
    /// Suffix appended to both input and action ids; empty by default, which keeps ids bare.
    /// </summary>
    private string _controllerId;

    public MapControllerInputCommand(InputManager inputManager, AbstractInputMethod inputMethod, string controllerId = "", Action<object> resultCallbackIn = null, Action<object> errorCallbackIn = null) : base(resultCallbackIn, errorCallbackIn) 
    {
        _inputManager = inputManager;
        _inputMethod = inputMethod;
        _controllerId = controllerId;
    }

	public override void Execute()
	{
        // Action1 and Action2 are named here for CONTINUE, RETRY and BACK. Action1 is also bound
        // to ROTATE_RIGHT and Action2 to ACTIVATE_SPELL_DARK, so the same button feeds gameplay
        // and menu actions.
        InputControlType actionButton = InControl.InputControlType.Action1;
        InputControlType backButton = InControl.InputControlType.Action2;
        // Stick axes feed HORIZONTAL and VERTICAL. The stick's directional controls, which
        // InitInputCommand gives dead zones, feed the menu actions UP, DOWN, LEFT and RIGHT
        // alongside the D-pad.
        List<InputMapping> inputMappings = new List<InputMapping>
        {
            _MapInputToAction(AxisInputControlType.LeftStickX, "HORIZONTAL"),
            _MapInputToAction(AxisInputControlType.LeftStickY, "VERTICAL"),

            _MapInputToAction(InControl.InputControlType.DPadLeft, "MOVE_LEFT"),
            _MapInputToAction(InControl.InputControlType.DPadRight, "MOVE_RIGHT"),
            _MapInputToAction(InControl.InputControlType.DPadUp, "ROTATE_RIGHT"),
            _MapInputToAction(InControl.InputControlType.DPadDown, "DROP_DOWN"),
            _MapInputToAction(InControl.InputControlType.LeftTrigger, "ROTATE_LEFT"),
            _MapInputToAction(InControl.InputControlType.RightTrigger, "ROTATE_RIGHT"),
            _MapInputToAction(InControl.InputControlType.LeftBumper, "NUDGE_LEFT"),
            _MapInputToAction(InControl.InputControlType.RightBumper, "NUDGE_RIGHT"),
            _MapInputToAction(InControl.InputControlType.Action1, "ROTATE_RIGHT"),
            _MapInputToAction(InControl.InputControlType.Action3, "ACTIVATE_SPELL"),
            _MapInputToAction(InControl.InputControlType.Action2, "ACTIVATE_SPELL_DARK"),

            _MapInputToAction(actionButton, "CONTINUE"),
            _MapInputToAction(actionButton, "RETRY"),
            _MapInputToAction(backButton, "BACK"),

            _MapInputToAction(InControl.InputControlType.DPadUp, "UP"),
            _MapInputToAction(InControl.InputControlType.DPadDown, "DOWN"),
            _MapInputToAction(InControl.InputControlType.DPadLeft, "LEFT"),
            _MapInputToAction(InControl.InputControlType.DPadRight, "RIGHT"),

            _MapInputToAction(InControl.InputControlType.LeftStickUp, "UP"),
            _MapInputToAction(InControl.InputControlType.LeftStickDown, "DOWN"),
            _MapInputToAction(InControl.InputControlType.LeftStickLeft, "LEFT"),
            _MapInputToAction(InControl.InputControlType.LeftStickRight, "RIGHT"),

            _MapInputToAction(InControl.InputControlType.Options, "START_GAME"),
            _MapInputToAction(InControl.InputControlType.Action3, "START_GAME"),

            _MapInputToAction(InControl.InputControlType.Action4, "START_AUTO_BUILD"),

            _MapInputToAction(InControl.InputControlType.Options, "PAUSE"),
            _MapInputToAction(InControl.InputControlType.Start, "PAUSE"),

            _MapInputToAction(InControl.InputControlType.Action4, "PLAYER_OVERVIEW"),

            _MapInputToAction(InControl.InputControlType.Action4, "OPEN_STORE"),

            _MapInputToAction(InControl.InputControlType.LeftBumper, "PREVIOUS"),
            _MapInputToAction(InControl.InputControlType.RightBumper, "NEXT"),

            _MapInputToAction(InControl.InputControlType.Action4, "INVITE"),


            _MapInputToAction(InControl.InputControlType.Options, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.Start, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.TouchPadTap, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.Action1, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.Action2, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.Action3, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.Action4, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.LeftTrigger, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.RightTrigger, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.LeftBumper, "ANY_BUTTON"),
            _MapInputToAction(InControl.InputControlType.RightBumper, "ANY_BUTTON")
        };

        // One MapInput call per pair; a control listed under several actions is passed once per
        // action.
        foreach(InputMapping inputMapping in inputMappings) 
        {
            _inputManager.MapInput(_inputMethod, inputMapping.inputId, inputMapping.actionId);
        }

        _CommandDone(SUCCESS);
    }

    /// <summary>
    /// Overload for the axis enum. With _controllerId "CONTROLLER_2", LeftStickX and "HORIZONTAL"
    /// become "LeftStickXCONTROLLER_2" and "HORIZONTALCONTROLLER_2".
    /// </summary>
    private InputMapping _MapInputToAction(AxisInputControlType inputControlType, string actionName)
    {
        return new InputMapping(inputControlType.ToString() + _controllerId, actionName + _controllerId);
    }

    /// <summary>
    /// Same id format for InControl's control enum; for example, DPadLeft with an empty suffix
    /// gives "DPadLeft" mapped to "MOVE_LEFT".
    /// </summary>
    private InputMapping _MapInputToAction(InputControlType inputControlType, string actionName)
    {
        return new InputMapping(inputControlType.ToString() + _controllerId, actionName + _controllerId);
    }
}
