/// <summary>
/// Holds one public string constant per leaderboard and achievement name, so callers share one
/// reference instead of repeating literals. The class is static and keeps no state, and because the
/// members are const, their values are copied into calling code at compile time, so changing a
/// value needs that code rebuilt.
/// </summary>
public static class GPGSIds {
    /// <summary>
    /// Leaderboard constants follow the pattern leaderboard_, an area, then highway_best; the four
    /// are scattered through the list.
    /// </summary>
    public const string leaderboard_desert_highway_best = "YOUR_LEADERBOARD_DESERT_HIGHWAY_BEST_ID";
    /// <summary>
    /// Achievement constants use the fachievement or hachievement prefix plus a number. Declaration
    /// order is not numeric, so find entries by name.
    /// </summary>
    public const string achievement_fachievement1 = "YOUR_ACHIEVEMENT_FACHIEVEMENT1_ID";
    public const string achievement_fachievement2 = "YOUR_ACHIEVEMENT_FACHIEVEMENT2_ID";
    public const string achievement_fachievement3 = "YOUR_ACHIEVEMENT_FACHIEVEMENT3_ID";
    public const string achievement_fachievement4 = "YOUR_ACHIEVEMENT_FACHIEVEMENT4_ID";
    public const string achievement_fachievement5 = "YOUR_ACHIEVEMENT_FACHIEVEMENT5_ID";
    public const string achievement_fachievement6 = "YOUR_ACHIEVEMENT_FACHIEVEMENT6_ID";
    public const string achievement_fachievement7 = "YOUR_ACHIEVEMENT_FACHIEVEMENT7_ID";
    public const string achievement_fachievement8 = "YOUR_ACHIEVEMENT_FACHIEVEMENT8_ID";
    public const string achievement_fachievement9 = "YOUR_ACHIEVEMENT_FACHIEVEMENT9_ID";
    public const string leaderboard_villgae_highway_best = "YOUR_LEADERBOARD_VILLGAE_HIGHWAY_BEST_ID";
    public const string leaderboard_town_highway_best = "YOUR_LEADERBOARD_TOWN_HIGHWAY_BEST_ID";
    public const string achievement_hachievement1 = "YOUR_ACHIEVEMENT_HACHIEVEMENT1_ID";
    public const string achievement_hachievement2 = "YOUR_ACHIEVEMENT_HACHIEVEMENT2_ID";
    /// <summary>
    /// This fachievement entry sits among the hachievement constants.
    /// </summary>
    public const string achievement_fachievement10 = "YOUR_ACHIEVEMENT_FACHIEVEMENT10_ID";
    public const string achievement_hachievement4 = "YOUR_ACHIEVEMENT_HACHIEVEMENT4_ID";
    public const string achievement_hachievement5 = "YOUR_ACHIEVEMENT_HACHIEVEMENT5_ID";
    public const string achievement_hachievement3 = "YOUR_ACHIEVEMENT_HACHIEVEMENT3_ID";
    public const string achievement_hachievement7 = "YOUR_ACHIEVEMENT_HACHIEVEMENT7_ID";
    public const string achievement_hachievement8 = "YOUR_ACHIEVEMENT_HACHIEVEMENT8_ID";
    public const string achievement_hachievement6 = "YOUR_ACHIEVEMENT_HACHIEVEMENT6_ID";
    public const string leaderboard_forest_highway_best = "YOUR_LEADERBOARD_FOREST_HIGHWAY_BEST_ID";
}
