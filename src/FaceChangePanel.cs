using System;
using UnityEngine;

/// <summary>目の形を変える: 番号を選んで決定（バッグから使った時はそのアイテムを1つ使う）</summary>
public class FaceChangePanel : AbstractPanel
{
    /// <summary>目の種類の数</summary>
    public int EyesCount = 8;

    private HumanData target;
    private HumanData user;
    private Action finished;
    private int eyes;

    public void Initialize(HumanData target, HumanData user, int slotNo, Action finished)
    {
        this.target = target;
        this.user = user;
        this.finished = finished;
        initialize();
        AddLabel(transform, "EyesLabel", eyes.ToString());
    }

    public void NextButtonClick()
    {
        eyes = (eyes + 1) % EyesCount;
        AddLabel(transform, "EyesLabel", eyes.ToString());
        playSE("se_input");
    }

    public void DecisionButtonClick()
    {
        target.ChangeEyes(eyes);
        if (user != null)
        {
            user.AddItem(user.HandItem.Id, -1, false);
        }
        playSE("se_ok");
        Close();
        if (finished != null)
        {
            finished();
        }
    }
}
