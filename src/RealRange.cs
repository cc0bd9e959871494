/*
 * Holds a real-world time window parsed from two strings with the invariant culture, and tests the
 * game's current time against it.
 */
using System;
using System.Globalization;

/// <summary>
/// 現実の日時の期間（from～to、空ならその側は無制限）
/// </summary>
public class RealRange
{
    private DateTime from;
    private DateTime to;

    public RealRange(string from, string to)
    {
        // DateTime.Parse throws FormatException on text it cannot read, so bad input fails at
        // construction rather than in IsEnable.
        this.from = string.IsNullOrEmpty(from) ? DateTime.MinValue : DateTime.Parse(from, CultureInfo.InvariantCulture);
        this.to = string.IsNullOrEmpty(to) ? DateTime.MaxValue : DateTime.Parse(to, CultureInfo.InvariantCulture);
    }

    /// <summary>今が期間内か</summary>
    public bool IsEnable
    {
        get
        {
            DateTime now = GameSystem.Instance.GetNowDateTime;
            // Both ends are inclusive.
            return from <= now && now <= to;
        }
    }
}
