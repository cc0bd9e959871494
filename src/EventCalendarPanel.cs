/*
 * Builds the calendar rows once, when the panel opens. Each event belonging to this year appears
 * once, on the first day from 0 that it tests true for.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>行事の暦: 今年の行事を最初の日の順に、日と時刻、題名、場所、説明、アイコンで見せる</summary>
public class EventCalendarPanel : AbstractPanel
{
    public void Initialize()
    {
        addCommonParts("Event calendar", true, true);
        ScheduleSystem schedule = GameSystem.Instance.ScheduleManager;
        int year = WorldData.SaveData.Today.ValueYear;
        List<ScheduleData> listed = new List<ScheduleData>();
        // Days run in the outer loop, so the rows come out ordered by each event's first day.
        for (int day = 0; day < GameDate.LimitDay; day++)
        {
            foreach (ScheduleData entry in schedule.ListEventsAll)
            {
                // The listed check stops an event that spans several days from getting more than
                // one row.
                if (!listed.Contains(entry) && entry.TestCalendarYear(year) && entry.TestCalendarDay(day))
                {
                    listed.Add(entry);
                    ScheduleSystem.EventLabel label = entry.GetLabel;
                    // The row count so far names each label, which keeps the object names unique.
                    UILabel row = AddLabel(transform, "EventLabel" + listed.Count, string.Format("{0} {1} {2}: {3} ({4}) {5}",
                        schedule.GetDayString(label), entry.GetHour(), entry.GetKoku(), schedule.GetTitle(label), AreaData.GetAreaName(schedule.FindArea(label)), schedule.GetDescription(label)));
                    AddChild(row.transform, "Icon").AddComponent<UISprite>().spriteName = schedule.GetIcon(label);
                }
            }
        }
        initialize();
        playSE("se_winopen");
    }
}
