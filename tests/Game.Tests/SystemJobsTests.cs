using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Jobs A1-A9, H1-H4, I1-I5, J1-J7: save, account, server, assets, trips, bonuses, gems, premium, notices, web.</summary>
public class SystemJobsTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "systemjobs_" + Guid.NewGuid().ToString("N"));
    readonly GameServer.Server server;

    public SystemJobsTests()
    {
        PlayerLoop.Reset();
        Application.SetPersistentDataPath(Path.Combine(dir, "client"));
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
        server = new GameServer.Server(port, Path.Combine(AppContext.BaseDirectory, "data"), Path.Combine(dir, "store"));
        server.Start();
    }

    public void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", null);
    }

    static void RunUntil(Func<bool> done)
    {
        var end = DateTime.Now.AddSeconds(20);
        while (!done() && DateTime.Now < end)
        {
            PlayerLoop.Frame(0.02f);
            Thread.Sleep(2);
        }
        Assert.True(done(), "timed out");
    }

    static void Frames(int n = 20) { for (int i = 0; i < n; i++) { PlayerLoop.Frame(0.02f); Thread.Sleep(2); } }

    /// <summary>The program's start-up (as the host runs it), with a small new world.</summary>
    static AreaRoot Start()
    {
        PlayerLoop.Reset();
        new GameObject("GameSystem").AddComponent<GameSystem>().NewWorldResidents = 4;
        RunUntil(() => GameSystem.Instance.IsStarted);
        Frames(5);
        return AreaRoot.FindAreaRoot();
    }

    static T Panel<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(p => p.gameObject.activeInHierarchy);

    static void Tap(Component panel, string button)
    {
        var t = panel.GetComponentsInChildren<Transform>().First(c => c.name == button && c.gameObject.activeInHierarchy);
        UICamera.Click(t.gameObject);
        Frames(10);
    }

    JsonObject User => server.GetUser(PlayerPrefs.GetString("user_name"));

    List<string> Kpis() => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "store", "server_store.json")))["kpi"].AsArray().Select(k => (string)k["action"]).ToList();

    [Fact]
    public void H1_H2_CaravanOrderTakesGoldAndMaterialsTellsServerAndShowsTime()
    {
        var root = Start();
        HumanData pc = WorldData.PlayerData;
        root.OpenOfflineActionList(true);
        RunUntil(() => Panel<OfflineActionListPanel>() != null);
        var list = Panel<OfflineActionListPanel>();
        Assert.Equal(3, list.GetComponentsInChildren<OfflineActionListCell>().Length);
        // not enough gold and stone: the order button stays off
        list.SelectCell(list.GetComponentsInChildren<OfflineActionListCell>()[0]);
        Frames();
        Assert.False(Panel<OfflineActionConfirmPanel>().DecisionButton.isEnabled);
        Panel<OfflineActionConfirmPanel>().Close();
        Frames();

        pc.AddMoney(800 - pc.Money);
        pc.AddItem(1, 7);
        pc.AddItem(3200, 2);
        list.SelectCell(list.GetComponentsInChildren<OfflineActionListCell>()[0]);
        Frames();
        var confirm = Panel<OfflineActionConfirmPanel>();
        Assert.True(confirm.DecisionButton.isEnabled);
        Tap(confirm, "DecisionButton");
        RunUntil(() => OfflineData.IsCheckEnable && OfflineData.IsOfflineActive && Panel<OfflineActionListPanel>() != list);
        Assert.Equal(300, pc.Money);
        Assert.Equal(2, pc.CountItem(1));
        Assert.Equal("1", (string)User["offline"]["offline_id"]);
        Assert.Contains(NotificateData.Notices, n => n.Kind == "FinishCaravan" && Math.Abs((n.FireDate - DateTime.Now).TotalMinutes - 60) < 1);
        RunUntil(() => Kpis().Contains("OrderCaravan"));
        // J6: the server save sent the save files and the user store
        Assert.True(User["save"]["save_d"] != null && User["save"]["save_version"] != null);
        Assert.Contains(User["items"].AsArray(), i => (string)i["item_id"] == "3200" && (string)i["count"] == "2");
        // a second trip cannot be ordered while one runs
        Assert.All(OfflineData.ListALL, i => Assert.False(i.IsBuy));

        // H2: the drawer shows the button and the elapsed part of the trip
        var drawer = new GameObject("Time").AddComponent<OfflineActionTimeDrawer>();
        drawer.Button = new GameObject("Button").AddComponent<UIButton>();
        drawer.TimeGauge = new GameObject("Gauge").AddComponent<SpriteGauge>();
        Frames();
        Assert.True(drawer.TimeGauge.gameObject.activeSelf);
        Assert.InRange(OfflineData.LeftFinishSec, 3500, 3600);
        Assert.Equal(3600, OfflineData.GetFinishMaxSex);
    }
}
