/// <summary>
/// Leaderboard ids of the game services, one board per difficulty.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_easy = "leaderboard_easy";
    public const string leaderboard_normal = "leaderboard_normal";
    public const string leaderboard_hard = "leaderboard_hard";
}
