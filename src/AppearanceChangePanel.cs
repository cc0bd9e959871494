/*
 * Shared base for panels that change a HumanData's look. A subclass calls setup with the target,
 * an optional item user and a completion callback, and later calls decide to commit. decide takes
 * one held item from the user when one was given, plays the confirm sound, closes the panel and
 * only then invokes the callback.
 */
using System;
using UnityEngine;

/// <summary>見た目を変えるパネルの共通部分: 決定で変えて、バッグから使った時はそのアイテムを1つ使う</summary>
public abstract class AppearanceChangePanel : AbstractPanel
{
    protected HumanData target;
    private HumanData user;
    private Action finished;

    /// <param name="user">アイテムを使う人（キャラスロットの時は null）</param>
    protected void setup(HumanData target, HumanData user, Action finished)
    {
        this.target = target;
        this.user = user;
        this.finished = finished;
        initialize();
    }

    /// <summary>変更を確定する: アイテムを1つ使って閉じ、終わりを知らせる</summary>
    protected void decide()
    {
        if (user != null)
        {
            // Passes -1 as the count for the item currently in the user's hand, so one of it is
            // used up.
            user.AddItem(user.HandItem.Id, -1, false);
        }
        playSE("se_ok");
        Close();
        // The callback runs after Close, so it sees the panel already closed.
        if (finished != null)
        {
            finished();
        }
    }
}
