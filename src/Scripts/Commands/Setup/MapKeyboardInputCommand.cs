/*
 * Binds keyboard keys to game actions for one input method. Execute lists key-to-action pairs,
 * turns each into an InputMapping via _MapKeyCodeToAction, calls InputManager.MapInput for every
 * pair and reports SUCCESS. Arrow keys and WASD both drive movement and menu navigation. Return
 * and Space each feed CONTINUE, RETRY, START_GAME and ANY_BUTTON, while Escape feeds BACK, PAUSE
 * and ANY_BUTTON.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MapKeyboardInputCommand : AbstractCommand 
{
    private InputManager _inputManager;
    private AbstractInputMethod _inputMethod;
    /// <summary>
    /// Appended to action ids only; the key id never carries it.
    /// </summary>
    private string _controllerId;

    public MapKeyboardInputCommand(InputManager inputManager, AbstractInputMethod inputMethod, string controllerId = "", Action<object> resultCallbackIn = null, Action<object> errorCallbackIn = null) : base(resultCallbackIn, errorCallbackIn) 
    {
        _inputManager = inputManager;
        _inputMethod = inputMethod;
        _controllerId = controllerId;
    }

	public override void Execute()
	{
        // Tab is bound to both PLAYER_OVERVIEW and OPEN_STORE. UpArrow, W and E all give
        // ROTATE_RIGHT, while Q alone gives ROTATE_LEFT.
        List<InputMapping> inputMappings = new List<InputMapping>
        {
            _MapKeyCodeToAction(KeyCode.LeftArrow, "MOVE_LEFT"),
            _MapKeyCodeToAction(KeyCode.RightArrow, "MOVE_RIGHT"),
            _MapKeyCodeToAction(KeyCode.UpArrow, "ROTATE_RIGHT"),
            _MapKeyCodeToAction(KeyCode.DownArrow, "DROP_DOWN"),
            _MapKeyCodeToAction(KeyCode.A, "MOVE_LEFT"),
            _MapKeyCodeToAction(KeyCode.D, "MOVE_RIGHT"),
            _MapKeyCodeToAction(KeyCode.W, "ROTATE_RIGHT"),
            _MapKeyCodeToAction(KeyCode.S, "DROP_DOWN"),
            _MapKeyCodeToAction(KeyCode.Q, "ROTATE_LEFT"),
            _MapKeyCodeToAction(KeyCode.E, "ROTATE_RIGHT"),
            _MapKeyCodeToAction(KeyCode.U, "NUDGE_LEFT"),
            _MapKeyCodeToAction(KeyCode.I, "NUDGE_RIGHT"),
            _MapKeyCodeToAction(KeyCode.J, "ACTIVATE_SPELL"),
            _MapKeyCodeToAction(KeyCode.K, "ACTIVATE_SPELL_DARK"),

            _MapKeyCodeToAction(KeyCode.Return, "CONTINUE"),
            _MapKeyCodeToAction(KeyCode.Space, "CONTINUE"),

            _MapKeyCodeToAction(KeyCode.Return, "RETRY"),
            _MapKeyCodeToAction(KeyCode.Space, "RETRY"),

            _MapKeyCodeToAction(KeyCode.Escape, "BACK"),

            _MapKeyCodeToAction(KeyCode.UpArrow, "UP"),
            _MapKeyCodeToAction(KeyCode.DownArrow, "DOWN"),
            _MapKeyCodeToAction(KeyCode.LeftArrow, "LEFT"),
            _MapKeyCodeToAction(KeyCode.RightArrow, "RIGHT"),

            _MapKeyCodeToAction(KeyCode.W, "UP"),
            _MapKeyCodeToAction(KeyCode.S, "DOWN"),
            _MapKeyCodeToAction(KeyCode.A, "LEFT"),
            _MapKeyCodeToAction(KeyCode.D, "RIGHT"),

            _MapKeyCodeToAction(KeyCode.Return, "START_GAME"),
            _MapKeyCodeToAction(KeyCode.Space, "START_GAME"),

            _MapKeyCodeToAction(KeyCode.P, "START_AUTO_BUILD"),

            _MapKeyCodeToAction(KeyCode.Escape, "PAUSE"),

            _MapKeyCodeToAction(KeyCode.Tab, "PLAYER_OVERVIEW"),

            _MapKeyCodeToAction(KeyCode.Tab, "OPEN_STORE"),

            _MapKeyCodeToAction(KeyCode.C, "INVITE"),


            _MapKeyCodeToAction(KeyCode.Space, "ANY_BUTTON"),
            _MapKeyCodeToAction(KeyCode.Escape, "ANY_BUTTON"),
            _MapKeyCodeToAction(KeyCode.Return, "ANY_BUTTON")
        };

        // Pairs are registered in list order, so a key appears in as many MapInput calls as it has
        // actions.
        foreach(InputMapping inputMapping in inputMappings) 
        {
            _inputManager.MapInput(_inputMethod, inputMapping.inputId, inputMapping.actionId);
        }

        _CommandDone(SUCCESS);
    }

    /// <summary>
    /// Only the action name gets the suffix. With _controllerId "CONTROLLER_1", KeyCode.A and
    /// "MOVE_LEFT" give input id "A" and action id "MOVE_LEFTCONTROLLER_1".
    /// </summary>
    private InputMapping _MapKeyCodeToAction(KeyCode keyCode, string actionName)
    {
        return new InputMapping(keyCode.ToString(), actionName + _controllerId);
    }
}
