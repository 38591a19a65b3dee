namespace Assets.Scripts.Common
{
    /// <summary>
    /// The value is the index into the builders' PlayerPrefabs.
    /// </summary>
    public enum PlayerTypes
    {
        Type1,
        Type2,
        Type3
    }
}
