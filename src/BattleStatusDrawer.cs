/*
 * Builds a name label and an HP label for one battle member on setup, then refreshes the HP text
 * and the name colour every frame from that member's live data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>戦闘の参加者の状態（名前と HP）を毎フレーム表示する</summary>
public partial class BattleStatusDrawer : MonoBehaviour
{
    private BattleMember member;
    private UILabel nameLabel;
    private UILabel hpLabel;

    /// <param name="isCell">ターン表示用のセルか</param>
    public void Initialize(BattlePanel battlePanel, BattleMember member, bool isCell)
    {
        this.member = member;
        nameLabel = AbstractWidget.AddLabel(transform, "NameLabel", member.Data.PlateName);
        hpLabel = AbstractWidget.AddLabel(transform, "HPLabel", "");
        // Called once here so the HP label is filled right away instead of staying blank until the
        // next frame.
        Update();
    }

    private void Update()
    {
        // member stays null until Initialize runs, so frames before that draw nothing.
        if (member != null)
        {
            hpLabel.text = string.Format("HP {0}", member.NowHP);
            // Members who are no longer alive get their name in the warning colour.
            nameLabel.color = member.IsAlive ? AbstractRoot.DefaultTextColor : AbstractRoot.WarningTextColor;
        }
    }
}
