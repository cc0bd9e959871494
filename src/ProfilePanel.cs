using UnityEngine;

/// <summary>人のプロフィール: 名前、年齢、仕事、所持金</summary>
public class ProfilePanel : AbstractPanel
{
    public void Initialize(HumanData human, CloseDelegate closeDelegate)
    {
        this.closeDelegate = closeDelegate;
        addCommonParts(human.AutoNameLong, true, true);
        AddLabel(transform, "AgeLabel", human.Age.ToString());
        AddLabel(transform, "JobLabel", human.JobTitleLabel);
        AddLabel(transform, "MoneyLabel", string.Format(SystemText.HaveMoneyFormat.GetText(), human.Money));
        initialize();
        playSE("se_winopen");
    }
}
