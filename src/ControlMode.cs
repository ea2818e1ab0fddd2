/// <summary>
/// GameData.controlMode values: 0 is keyboard and mouse, 1 the gamepad.
/// </summary>
public enum ControlMode
{
    JOYSTICK = 1,
}
