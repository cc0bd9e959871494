/*
 * Holds one battle's members in a single list with allies and enemies together, plus flags fixed
 * at construction. Each member is linked back through SetBattle so BattleMember can read the
 * roster. Win, lose and HP totals are worked out from the list on each call rather than stored.
 * Every change that needs saving sets the static IsChanged flag, and Load5792 clears it after
 * rebuilding.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ターン制の戦闘一つ分（BattlePanel が進める）。味方と敵の参加者、ターン、制限ターン、結果。
/// WorldData.ListBattles に入り、ターンごとに保存される。
/// </summary>
public class BattleData
{
    public enum Location
    {
        AllyCenter,
        AllyLeft,
        AllyRight,
        EnemyFrontCenter,
        EnemyFrontLeft,
        EnemyFrontRight,
        EnemyMiddleCenter,
        EnemyMiddleLeft,
        EnemyMiddleRight,
        EnemyBackCenter,
        EnemyBackLeft,
        EnemyBackRight,
    }

    public enum Result
    {
        Draw,
        Win,
        Lose,
    }

    /// <summary>保存が必要な変更があった</summary>
    public static bool IsChanged { get; set; }

    private List<BattleMember> members = new List<BattleMember>();

    /// <summary>
    /// Allies and enemies go into one list. A member's side comes from its own IsAlly and not from
    /// the argument it arrived in, which is why Load5792 can pass everyone as allies with null
    /// enemies.
    /// </summary>
    public BattleData(MatchData.Group group, List<BattleMember> allies, List<BattleMember> enemies, int limitTurn,
                      bool isDungeon = false, bool isBoss = false, bool isEvent = false, bool isPvp = false, string bgmName = null)
    {
        MatchGroup = group;
        LimitTurn = limitTurn;
        IsDungeon = isDungeon;
        IsBoss = isBoss;
        IsEvent = isEvent;
        IsPvp = isPvp;
        // With no name given, the music is chosen by the boss flag.
        BGMName = bgmName ?? (isBoss ? "bgm_boss" : "bgm_battle");
        CurrentResult = Result.Draw;
        if (allies != null) members.AddRange(allies);
        if (enemies != null) members.AddRange(enemies);
        foreach (BattleMember m in members)
        {
            m.SetBattle(this);
        }
        IsChanged = true;
    }

    /// <summary>住人どうしの戦闘: 味方は中央から、敵は前列から並ぶ</summary>
    public BattleData(MatchData.Group group, List<HumanData> allies, List<HumanData> enemies, int limitTurn, bool isPvp = false)
        : this(group, fromHumans(allies, true, Location.AllyCenter), fromHumans(enemies, false, Location.EnemyFrontCenter), limitTurn, false, false, false, isPvp)
    {
    }

    private static List<BattleMember> fromHumans(List<HumanData> list, bool isAlly, Location first)
    {
        // Each human's slot is the first slot plus its list index. For example, three enemies
        // starting at EnemyFrontCenter take FrontCenter, FrontLeft and FrontRight. IndexOf finds
        // the first match, so the same human listed twice would share a slot.
        return list.ConvertAll(h => BattleMember.FromHuman(h, isAlly, first + list.IndexOf(h), false));
    }

    public MatchData.Group MatchGroup { get; private set; }
    public string BGMName { get; private set; }
    public int Turn { get; private set; }
    /// <summary>制限ターン（0 なら無制限）</summary>
    public int LimitTurn { get; private set; }
    public Result CurrentResult { get; set; }

    public bool IsDungeon { get; private set; }
    public bool IsBoss { get; private set; }
    public bool IsEvent { get; private set; }
    public bool IsPvp { get; private set; }
    public bool IsMofu { get { return MatchGroup == MatchData.Group.Mofu; } }
    public bool IsMonster { get { return MatchGroup == MatchData.Group.Monster; } }
    /// <summary>大会・リーグ戦</summary>
    public bool IsMatch { get { return !IsPvp && !IsMofu && !IsMonster; } }

    public List<BattleMember> Members { get { return members; } }
    public List<BattleMember> AllyMembers { get { return members.FindAll(m => m.IsAlly); } }
    public List<BattleMember> EnemyMembers { get { return members.FindAll(m => m.IsEnemy); } }
    /// <summary>
    /// Null when no ally is the player, and IsPlayerBattle depends on that.
    /// </summary>
    public BattleMember Player { get { return members.Find(m => m.IsAlly && m.IsPlayer); } }
    public bool IsPlayerBattle { get { return Player != null; } }

    public bool IsAliveAlly { get { return members.Exists(m => m.IsAlly && m.IsAlive); } }
    public bool IsAliveEnemy { get { return members.Exists(m => m.IsEnemy && m.IsAlive); } }
    /// <summary>
    /// If both sides are down at once, IsLose is true and IsWin is false.
    /// </summary>
    public bool IsWin { get { return IsAliveAlly && !IsAliveEnemy; } }
    public bool IsLose { get { return !IsAliveAlly; } }
    /// <summary>敵が一人も倒れずに全員逃げた</summary>
    public bool IsEscapeAllEnemy
    {
        // Escapees count as not alive, so IsAliveEnemy also goes false when all enemies flee. This
        // tells that case apart, and it needs at least one enemy.
        get { return EnemyMembers.Count > 0 && EnemyMembers.TrueForAll(m => m.IsEscaped && m.NowHP > 0); }
    }

    public float AllyTotalHPPersent { get { return totalHPPersent(true); } }
    public float EnemyTotalHPPersent { get { return totalHPPersent(false); } }
    /// <summary>
    /// Sums the current HP of living members, counting escapees as 0, against everyone's max HP.
    /// For example, allies at 50/100 and an escaped 80/100 give 25. Returns 0 for an empty side
    /// instead of dividing by zero.
    /// </summary>
    private float totalHPPersent(bool ally)
    {
        int now = 0;
        int max = 0;
        foreach (BattleMember m in members)
        {
            if (m.IsAlly == ally)
            {
                now += m.IsAlive ? m.NowHP : 0;
                max += m.MaxHP;
            }
        }
        return max == 0 ? 0f : now * 100f / max;
    }

    public BattleMember FindMember(Location location)
    {
        // Only living members occupy a location, so a fallen member's slot reads as empty.
        return members.Find(m => m.GetLocation == location && m.IsAlive);
    }

    /// <summary>次のターンへ。制限ターンを越えたら false</summary>
    public bool NextTurn()
    {
        // With LimitTurn 3, Turn goes 1, 2, 3, and the fourth call returns false without
        // incrementing; 0 means no limit.
        if (LimitTurn > 0 && Turn >= LimitTurn)
        {
            return false;
        }
        Turn++;
        IsChanged = true;
        return true;
    }

    /// <summary>前列の敵がいなくなったら後ろの列を前に詰める。詰めたら true</summary>
    public bool UpdateEnemyLocation()
    {
        bool moved = false;
        // Repeats while some enemy lives but none stands at or before EnemyFrontRight. Each pass
        // subtracts 3, which moves the middle row to the front and the back row to the middle,
        // keeping each column; this relies on the enum order. For example, only BackLeft alive
        // goes to MiddleLeft and then FrontLeft in two passes. The IsAliveEnemy check ends the
        // loop when no enemy is left.
        while (IsAliveEnemy && !members.Exists(m => m.IsEnemy && m.IsAlive && m.GetLocation <= Location.EnemyFrontRight))
        {
            foreach (BattleMember m in members)
            {
                if (m.IsEnemy && m.IsAlive)
                {
                    m.GetLocation = (Location)((int)m.GetLocation - 3);
                }
            }
            moved = true;
        }
        if (moved)
        {
            IsChanged = true;
        }
        return moved;
    }

    /// <summary>逃げた参加者の姿を消す</summary>
    public void EscapeAnimation()
    {
        foreach (BattleMember m in members)
        {
            m.EscapeAnimation();
        }
    }

    /// <summary>セーブデータを記入.</summary>
    public void Save5792()
    {
        SaveManager.Write((int)MatchGroup);
        SaveManager.Write(BGMName);
        SaveManager.Write(Turn);
        SaveManager.Write(LimitTurn);
        SaveManager.Write((int)CurrentResult);
        SaveManager.Write(IsDungeon);
        SaveManager.Write(IsBoss);
        SaveManager.Write(IsEvent);
        SaveManager.Write(IsPvp);
        // The member count is written as a ushort.
        SaveManager.Write((ushort)members.Count);
        foreach (BattleMember m in members)
        {
            m.Save5792();
        }
    }

    /// <summary>セーブデータを読み込む（参加者は WorldData の住人・モンスターに結び直す）.</summary>
    public static BattleData Load5792()
    {
        MatchData.Group group = (MatchData.Group)SaveManager.ReadInt();
        string bgmName = SaveManager.ReadString();
        int turn = SaveManager.ReadInt();
        int limitTurn = SaveManager.ReadInt();
        Result result = (Result)SaveManager.ReadInt();
        bool isDungeon = SaveManager.ReadBool();
        bool isBoss = SaveManager.ReadBool();
        bool isEvent = SaveManager.ReadBool();
        bool isPvp = SaveManager.ReadBool();
        List<BattleMember> list = new List<BattleMember>();
        for (int i = SaveManager.ReadUShort(); i > 0; --i)
        {
            list.Add(BattleMember.Load5792());
        }
        // Rebuilding through the constructor links each member back to the battle and keeps the
        // saved music. Turn and result are restored afterwards, and IsChanged is cleared because
        // the constructor set it.
        BattleData ret = new BattleData(group, list, null, limitTurn, isDungeon, isBoss, isEvent, isPvp, bgmName);
        ret.Turn = turn;
        ret.CurrentResult = result;
        IsChanged = false;
        return ret;
    }
}
