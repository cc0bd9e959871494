using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UserArenaData
{
    public static void AddAnnihilation(int a0) { throw new System.NotImplementedException(); }
    public static void AddComplimentary(int a0) { throw new System.NotImplementedException(); }
    public static void AddFreeExperienceTicket(int a0) { throw new System.NotImplementedException(); }
    public static void AddPreferential(int a0) { throw new System.NotImplementedException(); }
    public static void AddTicket(int a0) { throw new System.NotImplementedException(); }
    public static int CountAnnihilation { get; set; }
    public int CountBattles { get; set; }
    public static int CountComplimentary { get; set; }
    public static int CountExperience { get; set; }
    public static int CountPreferential { get; set; }
    public static int CountTickets { get; set; }
    public int CurrentScore { get; set; }
    public string EnemyName() { throw new System.NotImplementedException(); }
    public int EnemyPower() { throw new System.NotImplementedException(); }
    public WeaponData EnemyWeapon() { throw new System.NotImplementedException(); }
    public int WinBonus(int a0) { throw new System.NotImplementedException(); }
}
