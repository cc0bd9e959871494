using System;
using System.Collections.Generic;
using UnityEngine;

public partial class GameSystem : MonoBehaviour
{
    public AssetBundleManager AssetBundleManager { get; set; }
    public static string ChangeFormatDateStringJST2EST(string a0, bool isTime = true) { throw new System.NotImplementedException(); }
    public static string Date2String(DateTime a0) { throw new System.NotImplementedException(); }
    public static GameSystem Instance { get; set; }
    public static bool IsCheater { get; set; }
    public ScheduleSystem ScheduleManager { get; set; }
    public static void SetDisablePausePanel() { throw new System.NotImplementedException(); }
    public static void SetEnablePausePanel() { throw new System.NotImplementedException(); }
    public bool AddGem(int a0, bool a1) { throw new System.NotImplementedException(); }
    public AudioManager AudioManager { get; set; }
    public void ExecResourceUnload() { throw new System.NotImplementedException(); }
    public FileManager FileManager { get; set; }
    public DateTime GetNowDateTime { get; set; }
    public HttpManager HttpManager { get; set; }
    public bool IsAutoBattle { get; set; }
    public bool IsAutoExplore { get; set; }
    public bool IsDebugMode { get; set; }
    public bool IsNowFade { get; set; }
    public bool IsNowSaving { get; set; }
    public bool IsPause { get; set; }
    public GameSystem.LocalSaveData SaveDataInfo { get; set; }
    public void SetDisableAutoBattle() { throw new System.NotImplementedException(); }
    public void SetDisableAutoExplore() { throw new System.NotImplementedException(); }
    public void SetEnableAutoBattle() { throw new System.NotImplementedException(); }
    public void SetEventWarpPlayer() { throw new System.NotImplementedException(); }
    public void SetSleepEnabled(bool a0) { throw new System.NotImplementedException(); }
    public void StartLocalSavePcProc(bool a0) { throw new System.NotImplementedException(); }
    public void StartSaveProc(Action a0, Action a1, bool a2, bool a3) { throw new System.NotImplementedException(); }
    public int TimeScale { get; set; }
    public partial class LocalSaveData
    {
        public GameSystem.LocalSaveData.AnimationMode BattleAnimationMode { get; set; }
        public bool IsNeedCacheClear { get; set; }
        public GameSystem.LocalSaveData.NameType NamePlate { get; set; }
        public enum AnimationMode
        {
            High,
        }
        public enum NameType
        {
            FamilyName,
            OldFullName,
            JapFullName,
        }
    }
    public enum URLType
    {
        ItemDetails,
        Regal,
    }
}
