/// <summary>
/// The axes of a controller, numbered after InControl's InputControlType values (0 to 80), so that one table of
/// control names covers buttons and axes.
/// </summary>
public enum AxisInputControlType {
  LeftStickX = 81,
  LeftStickY,
  RightStickX,
  RightStickY,
  DPadX,
  DPadY
}
