/// <summary>
/// Google Play Games ids of the achievements and the leaderboard.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Each value is the same string as its constant's name; the distance group has five, from
    /// achievement_distance500 to achievement_distance5000.
    /// </summary>
    public const string achievement_distance500 = "achievement_distance500";
    public const string achievement_distance1000 = "achievement_distance1000";
    public const string achievement_distance2000 = "achievement_distance2000";
    public const string achievement_distance3000 = "achievement_distance3000";
    public const string achievement_distance5000 = "achievement_distance5000";
    /// <summary>
    /// The tap combo group, also five constants, ordered by the number in their names.
    /// </summary>
    public const string achievement_tapCombo50 = "achievement_tapCombo50";
    public const string achievement_tapCombo150 = "achievement_tapCombo150";
    public const string achievement_tapCombo300 = "achievement_tapCombo300";
    public const string achievement_tapCombo500 = "achievement_tapCombo500";
    public const string achievement_tapCombo1000 = "achievement_tapCombo1000";
    /// <summary>
    /// The score group, five constants in the same rising order.
    /// </summary>
    public const string achievement_score50000 = "achievement_score50000";
    public const string achievement_score150000 = "achievement_score150000";
    public const string achievement_score300000 = "achievement_score300000";
    public const string achievement_score500000 = "achievement_score500000";
    public const string achievement_score1000000 = "achievement_score1000000";
    /// <summary>
    /// The only leaderboard id; the other fifteen constants are achievements.
    /// </summary>
    public const string leaderboard_highscore = "leaderboard_highscore";
}
