/// <summary>
/// Holds the leaderboard id string as a compile-time constant for lookups.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_bestscore = "LEADERBOARD_ID_PLACEHOLDER";
}
