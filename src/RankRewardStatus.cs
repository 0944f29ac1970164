/// <summary>
/// Holds a billboard type, the player's rank, and a reward status.
/// </summary>
public class RankRewardStatus
{
    public int type;
    public int myRank;
    public int rewardStatus;
}
