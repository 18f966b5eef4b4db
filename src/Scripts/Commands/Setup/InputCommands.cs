/*
 * Sets up player input by initializing the InputManager singleton and registering a Japanese PS4
 * mapping filter. It then builds one controller input method and one keyboard input method,
 * registers each with the manager and maps its actions. On the controller side an InControl base
 * method feeds a digital dead-zone filter, which feeds an analog stick divider filter. Only the
 * outermost divider is added to the manager and handed to MapControllerInputCommand. Both mapping
 * commands are executed inline before SUCCESS is reported.
 */
using UnityEngine;
using InControl;

public class InitInputCommand : AbstractCommand 
{
	public InitInputCommand() : base() 
    {
    }

	public override void Execute()
	{
        // Init runs first, so the manager is set up before the filter and input methods are added
        // to it.
        MonoBehaviourSingleton<InputManager>.instance.Init();
        InputManager inputManager = MonoBehaviourSingleton<InputManager>.instance;

        inputManager.AddInputMappingFilter(new JapanesePS4InputMappingFilter());

        AbstractInputMethod inControlInput = _SetupInControlInput(inputManager);
        // Built with the default empty controller id, so the mapped input ids are bare names such
        // as "LeftStickX".
        new MapControllerInputCommand(inputManager, inControlInput).Execute();

        AbstractInputMethod keyInput = _SetupKeyInput(inputManager);
        new MapKeyboardInputCommand(inputManager, keyInput).Execute();

        _CommandDone(SUCCESS);
    }

    private AbstractInputMethod _SetupInControlInput(InputManager inputManager)
    {
        var baseInput = WBTools.CreateMonoBehaviourObject<InControlInputMethod>();
        baseInput.Init();

        var deadzoneFilter = WBTools.CreateMonoBehaviourObject<DigitalDeadZoneFilter>();
        deadzoneFilter.baseInputMethod = baseInput;

        // Each control gets two thresholds, the larger passed as deadzoneOn and the smaller as
        // deadzoneOff. Sticks use 0.25/0.15; triggers use the lower 0.15/0.05.
        float analogStickarmedDeadZone = 0.25f;
        float analogStickdisarmDeadZone = 0.15f;
        _AddDeadZoneFilteredInput(deadzoneFilter, InControl.InputControlType.LeftStickUp, analogStickarmedDeadZone, analogStickdisarmDeadZone);
        _AddDeadZoneFilteredInput(deadzoneFilter, InControl.InputControlType.LeftStickDown, analogStickarmedDeadZone, analogStickdisarmDeadZone);
        _AddDeadZoneFilteredInput(deadzoneFilter, InControl.InputControlType.LeftStickLeft, analogStickarmedDeadZone, analogStickdisarmDeadZone);
        _AddDeadZoneFilteredInput(deadzoneFilter, InControl.InputControlType.LeftStickRight, analogStickarmedDeadZone, analogStickdisarmDeadZone);

        float triggerArmedDeadZone = 0.15f;
        float triggerDisarmDeadZone = 0.05f;
        _AddDeadZoneFilteredInput(deadzoneFilter, InControl.InputControlType.LeftTrigger, triggerArmedDeadZone, triggerDisarmDeadZone);
        _AddDeadZoneFilteredInput(deadzoneFilter, InControl.InputControlType.RightTrigger, triggerArmedDeadZone, triggerDisarmDeadZone);

        var analogDividerFilter = WBTools.CreateMonoBehaviourObject<AnalogStickDividerFilter>();
        analogDividerFilter.baseInputMethod = deadzoneFilter;
        // Pairs the left stick's X and Y ids for the divider. Concatenating the enum with a string
        // yields ids like "LeftStickXCONTROLLER_1".
        analogDividerFilter.inputIdPairs = new InputIdPair[]
        {
            new InputIdPair(AxisInputControlType.LeftStickX.ToString(), AxisInputControlType.LeftStickY.ToString()),

            new InputIdPair(AxisInputControlType.LeftStickX + "CONTROLLER_1", AxisInputControlType.LeftStickY + "CONTROLLER_1"),
            new InputIdPair(AxisInputControlType.LeftStickX + "CONTROLLER_2", AxisInputControlType.LeftStickY + "CONTROLLER_2"),
            new InputIdPair(AxisInputControlType.LeftStickX + "CONTROLLER_3", AxisInputControlType.LeftStickY + "CONTROLLER_3"),
            new InputIdPair(AxisInputControlType.LeftStickX + "CONTROLLER_4", AxisInputControlType.LeftStickY + "CONTROLLER_4")
        };
        analogDividerFilter.Init();

        inputManager.AddInputMethod(analogDividerFilter);

        return analogDividerFilter;
    }

    /// <summary>
    /// Registers one dead zone under five ids: the bare control name, plus that name with
    /// CONTROLLER_1 to CONTROLLER_4 appended. For example, LeftTrigger gives "LeftTrigger" and
    /// "LeftTriggerCONTROLLER_1" through "LeftTriggerCONTROLLER_4".
    /// </summary>
    private void _AddDeadZoneFilteredInput(DigitalDeadZoneFilter deadzoneFilter, InControl.InputControlType input, float deadzoneOn, float deadzoneOff)
    {
        deadzoneFilter.AddDeadzone(input.ToString(), deadzoneOn, deadzoneOff);

        deadzoneFilter.AddDeadzone(input.ToString() + "CONTROLLER_1", deadzoneOn, deadzoneOff);
        deadzoneFilter.AddDeadzone(input.ToString() + "CONTROLLER_2", deadzoneOn, deadzoneOff);
        deadzoneFilter.AddDeadzone(input.ToString() + "CONTROLLER_3", deadzoneOn, deadzoneOff);
        deadzoneFilter.AddDeadzone(input.ToString() + "CONTROLLER_4", deadzoneOn, deadzoneOff);
    }

    /// <summary>
    /// Keyboard input has no filters: the base KeyInputMethod is registered and returned as is.
    /// </summary>
    private AbstractInputMethod _SetupKeyInput(InputManager inputManager)
    {
        var baseInput = WBTools.CreateMonoBehaviourObject<KeyInputMethod>();
        baseInput.Init();

        inputManager.AddInputMethod(baseInput);

        return baseInput;
    }
}
