/*
 * One combatant's state and actions. The panel builds a combo with AddCombo and RemoveCombo or
 * with PrepareCombo, then calls StartCombo, and ProcAnimation uses one skill per interval each
 * frame before reporting EndCombo. CP is the budget for combo skills: adding a skill deducts its
 * cost and removing it refunds the cost, while the SP skill needs a full SP gauge instead. Each
 * hit changes the target's HP and SP and the attacker's SP and tells the panel to show the damage.
 * The member reaches the roster through SetBattle and the panel through StartBattle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘の参加者一人分。HP・CP（コンボ用）・SP（必殺ゲージ）と選んだコンボを持ち、
/// 自分の番にはコンボのスキルを順に出す。
/// </summary>
public class BattleMember
{
    /// <summary>
    /// Both IsAvailableSkill and automatic building stop at this many skills.
    /// </summary>
    public const int ComboMax = 5;
    /// <summary>コンボのスキル1つを出す間隔（秒）</summary>
    private const float actionInterval = 0.6f;

    private BattleData battle;
    private BattlePanel panel;
    private List<SkillData> skills;
    private List<SkillData> combo = new List<SkillData>();
    private int speed;
    /// <summary>
    /// -1 means no combo is running; StartCombo sets it to 0, and ProcAnimation sets it back to -1
    /// at the end.
    /// </summary>
    private int comboStep = -1;
    private float actionTimer;
    /// <summary>
    /// Guard, dodge and counter are set by this member's own skills and read when others attack it;
    /// PrepareCombo clears them.
    /// </summary>
    private bool isGuard;
    private bool isDodge;
    private bool isCounter;
    private bool isEscape;
    private bool isEscapeShown;

    public BattleMember(AnimalData data, bool isAlly, BattleData.Location location, int maxHP, int agility, int power, int defense,
                        SkillAttribute attribute, List<SkillData> skills, ItemData amulet, int maxCP = 10, float maxSP = 100f)
    {
        Data = data;
        IsAlly = isAlly;
        GetLocation = location;
        // MaxHP is at least 1, so HPPersent and the SP gain on being hit never divide by zero.
        MaxHP = Math.Max(1, maxHP);
        NowHP = MaxHP;
        Agility = agility;
        Power = power;
        Defense = defense;
        Attribute = attribute;
        this.skills = skills ?? new List<SkillData>();
        Amulet = amulet ?? ItemData.None;
        MaxCP = maxCP;
        // Starts with full CP, while SP starts at zero.
        NowCP = maxCP;
        MaxSP = maxSP;
    }

    /// <summary>住人から参加者を作る。プレイヤーはユーザーの装備スキル、それ以外は本人の装備スキル（無ければ持っているスキルを装備して）</summary>
    public static BattleMember FromHuman(HumanData man, bool isAlly, BattleData.Location location, bool isEvent)
    {
        WeaponData weapon = man.Weapon;
        // A non-player with no equipped skills gets skills equipped for its weapon's attribute,
        // which changes the HumanData itself.
        if (!man.IsPlayer && man.GetEquippedSkills().Count == 0)
        {
            man.AutoEquipSkills(weapon.Attribute);
        }
        List<SkillData> skills = man.IsPlayer ? User.EquippedSkill(weapon.Attribute) : man.GetEquippedSkills();
        // For example, Strength 20 and Spirit 10 give 100 + 40 + 10 = 150 HP. Power adds 20 / 4 =
        // 5, and defense adds 10 / 8 = 1 through integer division.
        int maxHP = 100 + man.StrengthNow * 2 + man.SpiritNow;
        int power = WeaponData.GetPower(weapon, man.Enchant, isEvent) + man.StrengthNow / 4;
        int defense = WeaponData.GetDefense(weapon, man.Enchant, isEvent) + man.SpiritNow / 8;
        return new BattleMember(man, isAlly, location, maxHP, man.AgilityNow, power, defense,
                                weapon.IsExist ? weapon.SkillAttribute : SkillAttribute.None, skills, man.FindBagItem(ItemType.Amulet));
    }

    //---------------------------------------------------------------
    // 基本

    public AnimalData Data { get; private set; }
    public AnimalView ViewObject { get { return Data == null ? null : Data.ViewObject; } }
    public bool IsView { get { return Data != null && Data.IsView && Data.ViewObject != null; } }
    public bool IsPlayer { get { return Data != null && Data.IsPlayer; } }
    public bool IsAlly { get; private set; }
    public bool IsEnemy { get { return !IsAlly; } }
    public BattleData.Location GetLocation { get; set; }
    public int MaxHP { get; private set; }
    public int NowHP { get; set; }
    public int Agility { get; private set; }
    public int Power { get; private set; }
    public int Defense { get; private set; }
    public SkillAttribute Attribute { get; private set; }
    public ItemData Amulet { get; private set; }
    public int MaxCP { get; private set; }
    public int NowCP { get; set; }
    public float MaxSP { get; private set; }
    public int NowSP { get; set; }
    /// <summary>相性の悪い攻撃を受けて弱点表示中</summary>
    public bool IsShowWeakness { get; private set; }
    public bool IsEscaped { get { return isEscape; } }
    /// <summary>
    /// Escaped members count as not alive even with HP left.
    /// </summary>
    public bool IsAlive { get { return NowHP > 0 && !isEscape; } }
    public float HPPersent { get { return NowHP * 100f / MaxHP; } }

    public void SetSpeed(int value) { speed = value; }
    public int GetSpeed() { return speed; }

    public void HideWeakness() { IsShowWeakness = false; }

    public SkillData GetSkill(SkillSlot slot)
    {
        return skills.Find(f => f.Slot == slot);
    }

    internal void SetBattle(BattleData battle) { this.battle = battle; }

    //---------------------------------------------------------------
    // コンボ

    public int ComboCount { get { return combo.Count; } }
    public bool IsComboMax { get { return combo.Count >= ComboMax; } }

    /// <summary>コンボの i 番目のボーナス（%）</summary>
    public string GetComboBonus(int index)
    {
        // Index times ten, so slot 0 gives 0 and slot 4 gives 40, matching the 1 + index * 0.1
        // multiplier in attack.
        return (index * 10).ToString();
    }

    public bool IsAvailableSkill(SkillData skill)
    {
        // An SP skill is checked against the gauge; any other skill needs CP at least equal to its
        // cost.
        return skill.IsExist && !IsComboMax && (skill.IsSpSkill ? IsAvailableSpSkill : NowCP >= skill.Cost);
    }

    public bool IsAvailableSpSkill
    {
        // Allows only one SP skill per combo, and only once SP has reached MaxSP.
        get { return Data != null && Data.SpSkill.IsExist && NowSP >= MaxSP && !IsComboMax && !combo.Exists(f => f.IsSpSkill); }
    }

    public bool IsAvailableSkills
    {
        get
        {
            if (IsAvailableSpSkill)
            {
                return true;
            }
            foreach (SkillData skill in skills)
            {
                // Unslotted skills and the SP slot are skipped; the SP skill was already checked
                // through Data.SpSkill above.
                if (skill.Slot != SkillSlot.None && skill.Slot != SkillSlot.SpSkill && IsAvailableSkill(skill))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool AddCombo(SkillData skill)
    {
        if (!IsAvailableSkill(skill))
        {
            return false;
        }
        combo.Add(skill);
        if (!skill.IsSpSkill)
        {
            // SP skills cost no CP; their price is the gauge, which useSkill empties.
            NowCP -= skill.Cost;
        }
        return true;
    }

    public void RemoveCombo(int index)
    {
        if (0 <= index && index < combo.Count)
        {
            if (!combo[index].IsSpSkill)
            {
                NowCP += combo[index].Cost;
            }
            combo.RemoveAt(index);
        }
    }

    /// <summary>コンボを選び直す。auto なら強い順に自動で組む</summary>
    public void PrepareCombo(bool auto)
    {
        // Removing from the end keeps indices valid and refunds each skill's CP, so the rebuild
        // starts with the full budget.
        for (int i = combo.Count - 1; i >= 0; --i)
        {
            RemoveCombo(i);
        }
        isGuard = isDodge = isCounter = false;
        if (auto)
        {
            if (IsAvailableSpSkill)
            {
                AddCombo(Data.SpSkill);
            }
            List<SkillData> list = skills.FindAll(f => f.Slot != SkillSlot.None && f.Slot != SkillSlot.SpSkill && f.IsExist);
            list.Sort((a, b) => b.EffectValue - a.EffectValue);
            bool added = true;
            // Each round adds the strongest affordable skill that is not a guard, and the same
            // skill may repeat. For example, with CP 10, costs 4 (effect 50) and 3 (effect 30)
            // give 4, 4, after which CP 2 fits neither.
            while (added && !IsComboMax)
            {
                added = false;
                foreach (SkillData skill in list)
                {
                    if (!skill.IsGuard && AddCombo(skill))
                    {
                        added = true;
                        break;
                    }
                }
            }
            // A guard skill is used only as a fallback when no attack could be afforded.
            if (combo.Count == 0)
            {
                SkillData guard = list.Find(f => f.IsGuard);
                if (guard.IsExist)
                {
                    AddCombo(guard);
                }
            }
        }
    }

    /// <summary>行動できない番に CP を回復する。回復量を返す</summary>
    public int RecoveryCP()
    {
        // Adds half of MaxCP, at least 1, capped at what is missing. With MaxCP 10, NowCP 7 gains
        // 3, and NowCP 2 gains 5.
        int add = Math.Min(MaxCP - NowCP, Math.Max(1, MaxCP / 2));
        NowCP += add;
        return add;
    }

    //---------------------------------------------------------------
    // 行動

    public void StartBattle(BattlePanel panel)
    {
        this.panel = panel;
        if (IsView && IsAlive)
        {
            ViewObject.SetEnableModel(true);
        }
    }

    public void EndBattle()
    {
        // Clears the combo without refunding CP and stops any combo still running.
        combo.Clear();
        comboStep = -1;
        panel = null;
        if (IsView)
        {
            ViewObject.SetEnableModel(true);
        }
    }

    public void StartCombo()
    {
        comboStep = 0;
        actionTimer = 0f;
    }

    /// <summary>毎フレーム。コンボのスキルを間隔をあけて順に出し、出し切ったら EndCombo</summary>
    public void ProcAnimation()
    {
        if (comboStep < 0)
        {
            return;
        }
        // The timer starts at 0, so the first skill fires on the first frame after StartCombo and
        // each later one 0.6 s apart.
        actionTimer -= Time.deltaTime;
        if (actionTimer > 0f)
        {
            return;
        }
        actionTimer = actionInterval;
        // The combo ends early if this member falls or either side is wiped out.
        if (comboStep < combo.Count && IsAlive && battle.IsAliveAlly && battle.IsAliveEnemy)
        {
            useSkill(combo[comboStep], comboStep);
            comboStep++;
            return;
        }
        comboStep = -1;
        combo.Clear();
        // Finishing a combo regains 2 CP, up to MaxCP, before the panel is told.
        NowCP = Math.Min(MaxCP, NowCP + 2);
        if (panel != null)
        {
            panel.EndCombo();
        }
    }

    private BattleMember chooseTarget()
    {
        // A lock-on is used only if it is an opponent still alive. Otherwise the living opponent
        // with the lowest Location value is chosen, so the centre comes before the sides and the
        // front row before the back.
        BattleMember lockOn = panel == null ? null : panel.LockOnTarget;
        if (lockOn != null && lockOn.IsAlly != IsAlly && lockOn.IsAlive)
        {
            return lockOn;
        }
        BattleMember target = null;
        foreach (BattleMember m in battle.Members)
        {
            if (m.IsAlly != IsAlly && m.IsAlive && (target == null || m.GetLocation < target.GetLocation))
            {
                target = m;
            }
        }
        return target;
    }

    private void useSkill(SkillData skill, int index)
    {
        BattleData.IsChanged = true;
        if (skill.IsSpSkill)
        {
            // Using the SP skill empties the gauge.
            NowSP = 0;
        }
        switch (skill.Type)
        {
            // Defensive and support skills set a flag or change HP and return without attacking.
            case SkillType.Guard:
            case SkillType.Scapegoat:
                isGuard = true;
                return;
            case SkillType.Dodge:
                isDodge = true;
                return;
            case SkillType.Counter:
                isCounter = true;
                return;
            case SkillType.Heal:
                // For example, MaxHP 150 with effect 20 heals 30, capped at MaxHP.
                NowHP = Math.Min(MaxHP, NowHP + MaxHP * skill.EffectValue / 100);
                return;
            case SkillType.Escape:
                // Escape succeeds with a chance of EffectValue percent.
                if (UnityEngine.Random.Range(0, 100) < skill.EffectValue)
                {
                    isEscape = true;
                }
                return;
        }
        if (skill.IsAllRange)
        {
            // Attacks every living opponent, iterating over a copy of the roster.
            foreach (BattleMember m in battle.Members.ToArray())
            {
                if (m.IsAlly != IsAlly && m.IsAlive)
                {
                    attack(m, skill, index);
                }
            }
        }
        else
        {
            BattleMember target = chooseTarget();
            if (target != null)
            {
                attack(target, skill, index);
            }
        }
        // AttackGuard also guards after hitting, and Destruct drops this member to 0 HP after
        // hitting.
        if (skill.Type == SkillType.AttackGuard)
        {
            isGuard = true;
        }
        if (skill.Type == SkillType.Destruct)
        {
            NowHP = 0;
            dieView();
        }
    }

    private void attack(BattleMember target, SkillData skill, int index)
    {
        // A dodging target avoids the hit half the time and shows 0 damage; the flag stays on for
        // later hits.
        if (target.isDodge && UnityEngine.Random.Range(0, 100) < 50)
        {
            if (panel != null)
            {
                panel.AddDamageCell(target, 0);
            }
            return;
        }
        int damage;
        bool critical = false;
        if (skill.Type == SkillType.Percentage)
        {
            // Takes a share of the target's current HP, at least 1; for example, 80 HP and effect
            // 25 take 20.
            damage = Math.Max(1, target.NowHP * skill.EffectValue / 100);
        }
        else
        {
            // For example, Power 40, effect 150 and index 2 give 40 × 1.5 × 1.2 = 72, and a
            // weakness raises it to 86.4. Defense 10 then takes off 5 for 81.4, and a guard halves
            // that to 40.
            float value = Power * skill.EffectValue / 100f * (1f + index * 0.1f);
            switch (SkillData.GetAttributeBonusType(skill.WeaponAttribute.GetSkillAttribute(), target.Attribute))
            {
                case SkillData.AttributeBonusType.Up:
                    value *= 1.2f;
                    target.IsShowWeakness = true;
                    break;
                case SkillData.AttributeBonusType.Down:
                    value *= 0.8f;
                    break;
            }
            // A 5% chance of a critical hit multiplies the value by 1.5.
            critical = UnityEngine.Random.Range(0, 100) < 5;
            if (critical)
            {
                value *= 1.5f;
            }
            value -= target.Defense / 2f;
            // GuardBreak ignores the target's guard.
            if (target.isGuard && skill.Type != SkillType.GuardBreak)
            {
                value *= 0.5f;
            }
            damage = Math.Max(1, (int)value);
        }
        target.NowHP = Math.Max(0, target.NowHP - damage);
        // The target gains SP in proportion to the damage as a share of its max HP: 30 damage on
        // 150 max HP adds 20. The attacker gains 10 per hit, and both are capped at MaxSP.
        target.NowSP = (int)Math.Min(target.MaxSP, target.NowSP + damage * 100f / target.MaxHP);
        NowSP = (int)Math.Min(MaxSP, NowSP + 10);
        if (panel != null)
        {
            panel.AddDamageCell(target, damage, critical, skill.Type == SkillType.GuardBreak ? BattlePanel.DamageType.Break : BattlePanel.DamageType.None);
        }
        if (skill.Type == SkillType.Drain)
        {
            // Drain heals the attacker by half the damage dealt.
            NowHP = Math.Min(MaxHP, NowHP + damage / 2);
        }
        if (target.NowHP == 0)
        {
            target.dieView();
        }
        else if (target.isCounter && IsAlive)
        {
            target.isCounter = false;
            // A counter fires once, then its flag is consumed. It deals half the target's power
            // minus half the attacker's defense, at least 1; for example, power 40 and defense 10
            // deal 15.
            int counter = Math.Max(1, target.Power / 2 - Defense / 2);
            NowHP = Math.Max(0, NowHP - counter);
            if (panel != null)
            {
                panel.AddDamageCell(this, counter, false, BattlePanel.DamageType.Counter);
            }
            if (NowHP == 0)
            {
                dieView();
            }
        }
    }

    private void dieView()
    {
        if (IsView)
        {
            ViewObject.DieAnimation(false);
        }
    }

    /// <summary>逃げた者の姿を消す（一度だけ）</summary>
    internal void EscapeAnimation()
    {
        if (isEscape && !isEscapeShown)
        {
            isEscapeShown = true;
            if (IsView)
            {
                ViewObject.SetEnableModel(false);
            }
        }
    }

    //---------------------------------------------------------------
    // セーブ

    public void Save5792()
    {
        // Writes 0 when there is no Data; Load5792 resolves the id through WorldData.FindAnimal.
        SaveManager.Write(Data == null ? 0u : Data.AnimalId);
        SaveManager.Write(IsAlly);
        SaveManager.Write((int)GetLocation);
        SaveManager.Write(MaxHP);
        SaveManager.Write(NowHP);
        SaveManager.Write(Agility);
        SaveManager.Write(Power);
        SaveManager.Write(Defense);
        SaveManager.Write((int)Attribute);
        SaveManager.Write(Amulet.Id);
        SaveManager.Write(MaxCP);
        SaveManager.Write(NowCP);
        SaveManager.Write(MaxSP);
        SaveManager.Write(NowSP);
        SaveManager.Write(isEscape);
        // The skill count is written as an int, while BattleData writes the member count as a
        // ushort.
        SaveManager.Write(skills.Count);
        foreach (SkillData skill in skills)
        {
            SaveManager.Write(skill.SkillId);
            SaveManager.Write(skill.Exp);
            SaveManager.Write((byte)skill.Slot);
        }
    }

    public static BattleMember Load5792()
    {
        AnimalData data = WorldData.FindAnimal(SaveManager.ReadUInt());
        bool isAlly = SaveManager.ReadBool();
        BattleData.Location location = (BattleData.Location)SaveManager.ReadInt();
        int maxHP = SaveManager.ReadInt();
        int nowHP = SaveManager.ReadInt();
        int agility = SaveManager.ReadInt();
        int power = SaveManager.ReadInt();
        int defense = SaveManager.ReadInt();
        SkillAttribute attribute = (SkillAttribute)SaveManager.ReadInt();
        uint amuletId = SaveManager.ReadUInt();
        int maxCP = SaveManager.ReadInt();
        int nowCP = SaveManager.ReadInt();
        float maxSP = SaveManager.ReadFloat();
        int nowSP = SaveManager.ReadInt();
        bool escape = SaveManager.ReadBool();
        List<SkillData> skills = new List<SkillData>();
        for (int i = SaveManager.ReadInt(); i > 0; --i)
        {
            uint id = SaveManager.ReadUInt();
            int exp = SaveManager.ReadInt();
            // The slot is read last, after the exp, in the same order as written, but it is passed
            // as the second constructor argument.
            skills.Add(new SkillData(id, (SkillSlot)SaveManager.ReadByte(), exp));
        }
        BattleMember ret = new BattleMember(data, isAlly, location, maxHP, agility, power, defense, attribute, skills,
                                            amuletId == ItemData.NoneId ? ItemData.None : new ItemData(amuletId, 1), maxCP, maxSP);
        ret.NowHP = nowHP;
        ret.NowCP = nowCP;
        ret.NowSP = nowSP;
        // The shown flag is restored equal to isEscape, so EscapeAnimation treats earlier escapees
        // as already hidden. The combo, guard flags and speed are not stored, so a loaded member
        // starts without them.
        ret.isEscape = escape;
        ret.isEscapeShown = escape;
        return ret;
    }
}
