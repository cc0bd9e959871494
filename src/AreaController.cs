using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The area scene's controller: the views of the animals in the player's area, the area camera,
/// the area's music, the quests the area shows, and the event scenes.
/// </summary>
public partial class AreaController : AbstractController
{
    /// <summary>Seconds an event scene plays.</summary>
    public float EventTime = 5f;
    /// <summary>Seconds the ending plays when the player has died.</summary>
    public float EndingTime = 3f;

    private List<uint> listQuest = new List<uint>();

    public static AreaController Instance { get; private set; }
    public AreaCamera Camera { get; private set; }
    /// <summary>The quests the area shows (their owners and guides).</summary>
    public List<uint> ListQuest { get { return listQuest; } }
    /// <summary>The event scene that plays now, or null.</summary>
    public GameObject CurrentEvent { get; private set; }

    void Awake()
    {
        Instance = this;
        GameObject cameraObject = new GameObject("AreaCamera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.SetParent(transform, false);
        cameraObject.AddComponent<UnityEngine.Camera>();
        Camera = cameraObject.AddComponent<AreaCamera>();
    }

    void OnDestroy()
    {
        if (Instance == this) {
            Instance = null;
        }
    }

    void Update()
    {
        HumanData player = WorldData.PlayerData;
        if (player == null) {
            return;
        }
        if (!player.NowArea.IsEqual(ShownArea)) {
            ReloadMapParts();
            GameSystem.Instance.AudioManager.PlayBGM(WorldData.SaveData.Today.IsNight ? AreaData.GetAreaNightBGM(ShownArea) : AreaData.GetAreaBGM(ShownArea));
        } else if (IsChangedActiveList) {
            ReloadMapParts();
        }
    }

    public void AddQuestList(uint questId)
    {
        if (!listQuest.Contains(questId)) {
            listQuest.Add(questId);
        }
        ReloadMapParts();
    }

    /// <summary>
    /// Plays an event's scene in the area; the clock holds meanwhile. When it has played, its
    /// outcome is applied the way a skipped event's is, and the world goes on.
    /// </summary>
    public void MakeEvent(string prefabName, object arg1, object arg2)
    {
        GameObject prefab = Resources.Load<GameObject>("Event/" + prefabName);
        CurrentEvent = prefab != null ? Instantiate(prefab) : new GameObject(prefabName);
        CurrentEvent.name = prefabName;
        CurrentEvent.transform.SetParent(transform, false);
        WorldData.PauseAllAnimals(WorldData.PauseMode.Etc);
        GameSystem.Instance.IsPause = true;
        StartCoroutine(playEvent(prefabName, CurrentEvent));
    }

    private IEnumerator playEvent(string prefabName, GameObject scene)
    {
        yield return new WaitForSeconds(EventTime);
        Destroy(scene);
        if (CurrentEvent == scene) {
            CurrentEvent = null;
        }
        GameSystem.Instance.IsPause = false;
        WorldData.ResumeAllAnimals(WorldData.PauseMode.Etc);
        ScheduleSystem schedule = GameSystem.Instance.ScheduleManager;
        foreach (ScheduleSystem.EventLabel label in Enum.GetValues(typeof(ScheduleSystem.EventLabel))) {
            if (label != ScheduleSystem.EventLabel.Unknown && schedule.GetPrefabName(label) == prefabName) {
                schedule.SendMessage("silentEvent" + label.ToString(), SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
        ReloadMapParts();
    }

    /// <summary>The player has died: the ending plays, then the successor plays on (no longer seeing as the dead) in their area.</summary>
    public void PlayerDeadEnding()
    {
        StartCoroutine(deadEnding());
    }

    private IEnumerator deadEnding()
    {
        GameSystem.Instance.IsNowFade = true;
        GameSystem.Instance.AudioManager.PlayBGM("amb_silence");
        yield return new WaitForSeconds(EndingTime);
        GameSystem.Instance.IsNowFade = false;
        WorldData.PlayerData.ClearDeadPlayer();
        WorldData.LoadCurrentAreaScene();
        ReloadMapParts();
    }
}
