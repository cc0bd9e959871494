/*
 * Builds a profile panel for one person: a header with the long name, then labels for age, job,
 * money and four title groups, then a talk button and one ParamDrawer per parameter code. The
 * person is stored so that the talk button can open a QuestTalkPanel for them.
 */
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
        foreach (TitleGroup group in new TitleGroup[] { TitleGroup.Fight, TitleGroup.Temple, TitleGroup.Job, TitleGroup.Other })
        {
            // Label names are built from the enum name, so TitleGroup.Fight looks for
            // "FightTitleLabel", and prefab object names must match.
            AddLabel(transform, group + "TitleLabel", human.TitleStringGroup(group));
        }
        // The talk button is hidden for the player character and for the dead.
        AddButton(transform, "TalkButton", "Talk", this, "TalkButtonClick").gameObject.SetActive(!human.IsPlayer && human.IsLiving);
        foreach (AnimalData.ParamCode code in AnimalData.ParamCodes)
        {
            // A new drawer is instantiated from Resources for each code and named after it, so
            // Fight-style names follow the pattern code plus "Param".
            ParamDrawer drawer = Instantiate(Resources.Load<GameObject>("Panel/ParamDrawer"), transform).GetComponent<ParamDrawer>();
            drawer.name = code + "Param";
            drawer.Initialize(human.GetParam(code));
        }
        // Stored after the panel is built; only TalkButtonClick reads it.
        this.human = human;
        initialize();
        playSE("se_winopen");
    }

    private HumanData human;

    /// <summary>話しかける: 依頼を受けたり報告したりする</summary>
    public void TalkButtonClick()
    {
        playSE("se_ok");
        Root.AddPanel<QuestTalkPanel>().Initialize(human);
    }
}
