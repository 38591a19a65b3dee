namespace Assets.Scripts.Common
{
    /// <summary>
    /// The settings dropdown's index is the value; the settings screen removes the third option.
    /// </summary>
    public enum ControlTypes
    {
        TapScreen,
        Buttons,
        Accelerometer
    }
}
