namespace Assets.Scripts.Common
{
    /// <summary>
    /// The settings dropdown's index is the value, and 0 is the easiest.
    /// </summary>
    public enum Difficulties
    {
        Easy,
        Normal,
        Hard
    }
}
