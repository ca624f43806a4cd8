/*
 * Holds integer tallies of wins, losses and ties, split into ranked and casual play and by four
 * named sides, all starting at zero, with no methods of its own to change them.
 */
using UnityEngine;

public class Stats
{
    /// <summary>
    /// Each side gets three counters in win, lose, tie order; the ranked block comes first, then
    /// the casual block repeats the same layout.
    /// </summary>
    public int win_ranked_alphaguard = 0;
    public int lose_ranked_alphaguard = 0;
    public int tie_ranked_alphaguard = 0;

    public int win_ranked_razorcrop = 0;
    public int lose_ranked_razorcorp = 0;
    public int tie_ranked_razorcorp = 0;

    public int win_ranked_dawnlight = 0;
    public int lose_ranked_dawnlight = 0;
    public int tie_ranked_dawnlight = 0;

    public int win_ranked_shadowcell = 0;
    public int lose_ranked_shadowcell = 0;
    public int tie_ranked_shadowcell = 0;

    public int win_casual_alphaguard = 0;
    public int lose_casual_alphaguard = 0;
    public int tie_casual_alphaguard = 0;

    public int win_casual_razorcorp = 0;
    public int lose_casual_razorcorp = 0;
    public int tie_casual_razorcorp = 0;

    public int win_casual_dawnlight = 0;
    public int lose_casual_dawnlight = 0;
    public int tie_casual_dawnlight = 0;

    public int win_casual_shadowcell = 0;
    public int lose_casual_shadowcell = 0;
    public int tie_casual_shadowcell = 0;
}
