/// <summary>
/// Serializable profile record: name, level, rating, avatar index and experience, plus win, lose
/// and tie counters for each faction, kept separately for ranked and casual play.
/// </summary>
[System.Serializable]
public class MowProfile
{
    public string username;
    public int level;
    public int mmr;
    public int selected_avatar;
    public int experience;

    /// <summary>
    /// Twelve ranked counters, three per faction, in the Factions enum order.
    /// </summary>
    public int win_ranked_alphaguard;
    public int lose_ranked_alphaguard;
    public int tie_ranked_alphaguard;
    public int win_ranked_razorcorp;
    public int lose_ranked_razorcorp;
    public int tie_ranked_razorcorp;
    public int win_ranked_shadowcell;
    public int lose_ranked_shadowcell;
    public int tie_ranked_shadowcell;
    public int win_ranked_dawnlight;
    public int lose_ranked_dawnlight;
    public int tie_ranked_dawnlight;

    /// <summary>
    /// The casual counters repeat the same layout.
    /// </summary>
    public int win_casual_alphaguard;
    public int lose_casual_alphaguard;
    public int tie_casual_alphaguard;
    public int win_casual_razorcorp;
    public int lose_casual_razorcorp;
    public int tie_casual_razorcorp;
    public int win_casual_shadowcell;
    public int lose_casual_shadowcell;
    public int tie_casual_shadowcell;
    public int win_casual_dawnlight;
    public int lose_casual_dawnlight;
    public int tie_casual_dawnlight;
}
