using System;
using System.Collections.Generic;
using UnityEngine;

public partial class BattleData
{
    public List<BattleMember> AllyMembers { get; set; }
    public float AllyTotalHPPersent { get; set; }
    public string BGMName { get; set; }
    public BattleData.Result CurrentResult { get; set; }
    public float EnemyTotalHPPersent { get; set; }
    public void EscapeAnimation() { throw new System.NotImplementedException(); }
    public BattleMember FindMember(BattleData.Location a0) { throw new System.NotImplementedException(); }
    public bool IsAliveAlly { get; set; }
    public bool IsAliveEnemy { get; set; }
    public bool IsBoss { get; set; }
    public static bool IsChanged { get; set; }
    public bool IsDungeon { get; set; }
    public bool IsEscapeAllEnemy { get; set; }
    public bool IsEvent { get; set; }
    public bool IsLose { get; set; }
    public bool IsMatch { get; set; }
    public bool IsMofu { get; set; }
    public bool IsMonster { get; set; }
    public bool IsPlayerBattle { get; set; }
    public bool IsPvp { get; set; }
    public bool IsWin { get; set; }
    public int LimitTurn { get; set; }
    public MatchData.Group MatchGroup { get; set; }
    public List<BattleMember> Members { get; set; }
    public bool NextTurn() { throw new System.NotImplementedException(); }
    public BattleMember Player { get; set; }
    public int Turn { get; set; }
    public bool UpdateEnemyLocation() { throw new System.NotImplementedException(); }
    public enum Location
    {
        AllyCenter,
    }
    public enum Result
    {
        Win,
        Lose,
        Draw,
    }
}

public partial class BattleData
{
    public void Save5792() { throw new System.NotImplementedException(); }
}
