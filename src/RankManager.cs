using System.Collections.Generic;

/// <summary>
/// All-time leaderboard callback: sums each user's scores like the daily list, and keeps them.
/// </summary>
public class RankManager : DailyRank
{
    public new Dictionary<string, double> RankList { get { return base.RankList; } }
}
