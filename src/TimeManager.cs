using System;

/// <summary>
/// The server's clock: set from GC_HUMAN_INFO in Unix seconds, then running on with the local
/// clock.
/// </summary>
public class TimeManager
{
    public static TimeManager instance = new TimeManager();

    private TimeSpan offset = TimeSpan.Zero;

    public void SetSystemTime(int serverTime)
    {
        offset = DateTimeOffset.FromUnixTimeSeconds(serverTime).LocalDateTime - DateTime.Now;
    }

    public DateTime GetNowTime()
    {
        return DateTime.Now + offset;
    }
}
