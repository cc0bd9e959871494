/*
 * Static counters for arena tickets, keys, clear items, the win streak and the score are stored in
 * the User file. User.Load resets and reads them, and User.Save writes them, in the ReadCounts and
 * WriteCounts order. Every Add method clamps at zero and saves the whole User file at once. An
 * instance holds one match's streak, score and opponent, built directly or from server JSON whose
 * values are all strings.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// アリーナ（対人戦）。チケット類の所持数と連勝数・スコアはユーザー単位（User と一緒に保存）、
/// インスタンスは今回の対戦（連勝数、スコア、相手）。
/// </summary>
public class UserArenaData
{
    /// <summary>
    /// These values are valid only after User has loaded; ensureLoaded triggers that load.
    /// </summary>
    private static int countTickets;
    private static int countComplimentary;
    private static int countPreferential;
    private static int countExperience;
    private static int countAnnihilation;
    private static int winCount;
    private static int score;

    /// <summary>アリーナチケット(4700)</summary>
    public static int CountTickets { get { ensureLoaded(); return countTickets; } }
    /// <summary>鍵束(4702)</summary>
    public static int CountComplimentary { get { ensureLoaded(); return countComplimentary; } }
    /// <summary>鍵(4701)</summary>
    public static int CountPreferential { get { ensureLoaded(); return countPreferential; } }
    /// <summary>経験値バトルクリアアイテム(4703)</summary>
    public static int CountExperience { get { ensureLoaded(); return countExperience; } }
    /// <summary>殲滅者の証(4603)</summary>
    public static int CountAnnihilation { get { ensureLoaded(); return countAnnihilation; } }

    /// <summary>
    /// A negative add subtracts but stops at zero: 2 tickets plus -5 gives 0, not -3.
    /// </summary>
    public static void AddTicket(int add) { ensureLoaded(); countTickets = Math.Max(0, countTickets + add); User.Save(); }
    public static void AddComplimentary(int add) { ensureLoaded(); countComplimentary = Math.Max(0, countComplimentary + add); User.Save(); }
    public static void AddPreferential(int add) { ensureLoaded(); countPreferential = Math.Max(0, countPreferential + add); User.Save(); }
    public static void AddFreeExperienceTicket(int add) { ensureLoaded(); countExperience = Math.Max(0, countExperience + add); User.Save(); }
    public static void AddAnnihilation(int add) { ensureLoaded(); countAnnihilation = Math.Max(0, countAnnihilation + add); User.Save(); }

    /// <summary>今の連勝数</summary>
    public static int WinCount { get { ensureLoaded(); return winCount; } }
    /// <summary>今のスコア</summary>
    public static int Score { get { ensureLoaded(); return score; } }

    /// <summary>対戦の結果: 勝てば連勝が伸びてスコアに point が入る、負ければ連勝が切れる</summary>
    public static void AddResult(bool win, int point)
    {
        ensureLoaded();
        // A loss resets the streak to 0 but keeps the score; a win of 50 points on a score of 100
        // gives 150.
        winCount = win ? winCount + 1 : 0;
        score += win ? point : 0;
        User.Save();
    }

    private static void ensureLoaded()
    {
        // The counts are stored in the User file; touching User loads it once.
        if (User.Item == null)
        {
            // Item is not null after Load, so this branch runs only if a caller has set Item to
            // null.
            User.Item = new List<UserItem>();
        }
    }

    internal static void ResetCounts()
    {
        // Called by User.Load before reading, so a missing or old-version file leaves every count
        // at 0.
        countTickets = countComplimentary = countPreferential = countExperience = countAnnihilation = winCount = score = 0;
    }
    internal static void ReadCounts(BinaryReader reader)
    {
        // ReadCounts, WriteCounts and ResetCounts must keep the same order: tickets,
        // complimentary, preferential, experience, annihilation, win count, score.
        countTickets = reader.ReadInt32();
        countComplimentary = reader.ReadInt32();
        countPreferential = reader.ReadInt32();
        countExperience = reader.ReadInt32();
        countAnnihilation = reader.ReadInt32();
        winCount = reader.ReadInt32();
        score = reader.ReadInt32();
    }
    internal static void WriteCounts(BinaryWriter writer)
    {
        writer.Write(countTickets);
        writer.Write(countComplimentary);
        writer.Write(countPreferential);
        writer.Write(countExperience);
        writer.Write(countAnnihilation);
        writer.Write(winCount);
        writer.Write(score);
    }

    //---------------------------------------------------------------
    // 今回の対戦

    private string enemyName;
    private int enemyPower;
    private WeaponData enemyWeapon;

    public UserArenaData(int countBattles, int currentScore, string enemyName, int enemyPower, WeaponData enemyWeapon)
    {
        // These copy this match's values and are separate from the stored static WinCount and
        // Score.
        CountBattles = countBattles;
        CurrentScore = currentScore;
        this.enemyName = enemyName;
        this.enemyPower = enemyPower;
        this.enemyWeapon = enemyWeapon;
    }

    //サーバデータ {win_count, score, enemy_name, enemy_power, enemy_weapon_id, enemy_weapon_exp}
    public UserArenaData(Dictionary<string, object> json)
        : this(int.Parse((string)json["win_count"]), int.Parse((string)json["score"]), (string)json["enemy_name"],
               int.Parse((string)json["enemy_power"]),
               new WeaponData(uint.Parse((string)json["enemy_weapon_id"]), int.Parse((string)json["enemy_weapon_exp"])))
    {
    }

    /// <summary>連勝数</summary>
    public int CountBattles { get; private set; }
    /// <summary>現在のスコア</summary>
    public int CurrentScore { get; private set; }

    public string EnemyName() { return enemyName; }
    public int EnemyPower() { return enemyPower; }
    public WeaponData EnemyWeapon() { return enemyWeapon; }

    /// <summary>連勝ボーナス（%）。1勝ごとに10%、10連勝で200%まで</summary>
    public int WinBonus(int countBattles)
    {
        // Clamps the streak to 0..10, then adds 10 per win to 100: 3 gives 130, 15 gives 200 and
        // -2 gives 100.
        return 100 + Math.Min(Math.Max(0, countBattles), 10) * 10;
    }
}
