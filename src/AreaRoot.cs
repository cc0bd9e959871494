using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The area's UI root. It runs the world's clock: each koku the residents think, the weather
/// changes, the day's schedule is checked and a pending event is offered to the player.
/// </summary>
public partial class AreaRoot : AbstractRoot
{
    /// <summary>Seconds of play a koku lasts (setting GAME_KOKU_SECONDS).</summary>
    public float SecondsPerKoku = 10f;

    private float kokuTimer;

    public MainPanel MainPanel { get; private set; }
    /// <summary>True while the mission button blinks for a reached mission goal.</summary>
    public bool IsMissionProgressBlink { get; private set; }

    public static AreaRoot FindAreaRoot()
    {
        return FindObjectOfType<AreaRoot>();
    }

    void Start()
    {
        float seconds;
        if (float.TryParse(Environment.GetEnvironmentVariable("GAME_KOKU_SECONDS"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) && seconds > 0f) {
            SecondsPerKoku = seconds;
        }
        MainPanel = AddMainPanel();
    }

    void Update()
    {
        GameSystem gs = GameSystem.Instance;
        if (gs == null || !gs.IsStarted) {
            return;
        }
        gs.UpdateEventWarpPlayer();
        if (gs.IsPause || gs.IsNowSaving) {
            return;
        }
        ThinkNPC.BackgroundNPC();
        kokuTimer += Time.deltaTime;
        while (kokuTimer >= SecondsPerKoku) {
            kokuTimer -= SecondsPerKoku;
            NextKoku();
        }
    }

    /// <summary>The clock moves on one koku, and what the new koku brings happens.</summary>
    public void NextKoku()
    {
        GameDate today = WorldData.SaveData.Today;
        GameDate next = new GameDate(today.Value + 1);
        WorldData.SaveData.Today = next;

        WorldData.Companys.OnChangeKoku();
        if (next.ValueDay != today.ValueDay || next.ValueYear != today.ValueYear) {
            WorldData.Companys.InitCountPeopleDaily();
        }
        foreach (KeyValuePair<AreaData.WeatherZone, WeatherData> w in WorldData.Weathers) {
            if (w.Value.UpdateWeather(w.Key)) {
                WorldData.changedWeather = true;
            }
        }
        ThinkNPC.ExecuteNPC();

        ScheduleSystem schedule = GameSystem.Instance.ScheduleManager;
        schedule.Check(next);
        schedule.PrintDelayPanel();
        if (MainPanel != null) {
            MainPanel.RefleshButton();
        }
    }

    public void StartMisisonProgressAnimation()
    {
        IsMissionProgressBlink = true;
        if (MainPanel != null) {
            MainPanel.RefleshButton();
        }
    }

    /// <summary>The mission list was looked at: the blink stops.</summary>
    public void StopMisisonProgressAnimation()
    {
        IsMissionProgressBlink = false;
    }
}
