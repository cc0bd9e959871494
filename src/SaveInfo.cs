/*
 * Holds the kingdom-wide save state and sets IsChanged whenever a setter or action alters it, so
 * callers can tell when a save is due. Most parliament members forward to the single
 * ParliamentaryData instance. The contest and assembly helpers read living humans from
 * WorldData.Companys. Save5792 writes every field in a fixed sequence and Load5792 reads them back
 * in exactly that sequence, so a new field must go at the same place in both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 王国全体の記録（日付、プレイヤー、王、議会、キャラスロット、ブースト、国のレベル...） </summary>
public partial class SaveInfo
{
    /// <summary> 一つのレベルに要る国の経験値 </summary>
    public const int CountryExpPerLevel = 1000;
    /// <summary>
    /// Number of character slots a new save starts with; at runtime only AddLimitSlot raises it.
    /// </summary>
    public const int DefaultLimitSlot = 3;
    /// <summary>
    /// Most entrants per sex in the looks contest; beyond this, enaCandidates keeps only the lowest
    /// IDs.
    /// </summary>
    const int enaMembers = 4;

    GameDate today = new GameDate();
    uint playerId;
    KingData kingData = new KingData();
    ParliamentaryData parliament = new ParliamentaryData();
    /// <summary>
    /// Character slots keyed by slot number; automatic numbers start at 1, and explicit numbers can
    /// leave gaps.
    /// </summary>
    Dictionary<int, SlotPC> slots = new Dictionary<int, SlotPC>();
    int limitSlot = DefaultLimitSlot;
    /// <summary>
    /// End time of the boost; MinValue means no boost has run, so IsBoost starts false.
    /// </summary>
    DateTime boostLimit = DateTime.MinValue;
    int boostCharmPC;
    int countryExp;
    int playersGeneration;
    uint enaKingId;
    uint enaQueenId;
    /// <summary>
    /// Votes that are counted but not yet announced; EnaCongraturations moves them to enaKingId and
    /// enaQueenId and then clears them.
    /// </summary>
    uint enaVoteMale;
    uint enaVoteFemale;
    AreaName currentArea = AreaName.unknown;
    DragonData dragonData = new DragonData();

    public SaveInfo()
    {
        // A new SaveInfo counts as unsaved; Load5792 clears the flag after it fills the fields.
        IsChanged = true;
    }

    public bool IsChanged { get; set; }

    public GameDate Today { get { return today; } set { today = value; IsChanged = true; } }
    public uint PlayerId { get { return playerId; } set { playerId = value; IsChanged = true; } }
    public KingData KingData { get { return kingData; } }
    public DragonData DragonData { get { return dragonData; } }
    public List<MonsterData> StockMonsters { get; set; }
    public ManID TodayBorn { get; set; }
    public ManID TodayDead { get; set; }
    public ManID TomorrowDead { get; set; }
    /// <summary> 今日身ごもった母のID </summary>
    public uint PregnancyTodayID { get; set; }
    /// <summary> 最後にいた場所 </summary>
    public AreaName CurrentArea { get { return currentArea; } set { currentArea = value; IsChanged = true; } }
    public int PlayersGeneration { get { return playersGeneration; } }
    public uint EnaKingId { get { return enaKingId; } }
    public uint EnaQueenId { get { return enaQueenId; } }

    //=== 国のレベル

    public int CurrentCountryLevel { get { return 1 + countryExp / CountryExpPerLevel; } }

    /// <summary>
    /// Experience never drops below zero, so the level never drops below 1. With 300 exp, adding
    /// -500 leaves 0. With 2500 exp, CurrentCountryLevel is 1 + 2500 / 1000 = 3.
    /// </summary>
    public void AddCountryExp(int exp)
    {
        countryExp = Math.Max(0, countryExp + exp);
        IsChanged = true;
    }

    //=== ブースト（召喚符）と香水

    public bool IsBoost { get { return GameSystem.Instance.GetNowDateTime < boostLimit; } }

    /// <summary> seconds 秒のブーストを始める。ブースト中なら、extend の時だけ延ばす </summary>
    public bool ResetBoost(float seconds, bool extend)
    {
        DateTime now = GameSystem.Instance.GetNowDateTime;
        // While a boost runs, a call without extend is refused and the old end time stays.
        if (IsBoost && !extend) { return false; }
        // A running boost is lengthened from its end time; otherwise a new one starts from now.
        // With 10 s left, adding 60 s ends it 70 s from now.
        boostLimit = (IsBoost ? boostLimit : now).AddSeconds(seconds);
        IsChanged = true;
        return true;
    }

    public int BoostCharmPC { get { return boostCharmPC; } }

    public void AddBoostCharmPC(int value)
    {
        // The value is added as given, so a negative value lowers the count.
        boostCharmPC += value;
        IsChanged = true;
    }

    //=== キャラスロット

    public int LimitSlot { get { return limitSlot; } }

    public bool AddLimitSlot(int add)
    {
        // Zero or negative amounts are refused and leave the limit unchanged.
        if (add <= 0) { return false; }
        limitSlot += add;
        IsChanged = true;
        return true;
    }

    public SlotPC GetSlot(int slotNo)
    {
        SlotPC s;
        // Returns null for a number that has no slot, and the SetSlot methods then do nothing.
        return slots.TryGetValue(slotNo, out s) ? s : null;
    }

    /// <summary> slotNo のスロットに置く（0 なら空いている一番若い番号に足す）。置いた番号を返す </summary>
    public int AddSlotPC(int slotNo, SaveInfo.SlotPC slot)
    {
        // With 0, the lowest unused number from 1 upward is taken: with slots 1, 2 and 4, the new
        // slot goes to 3. Any other number replaces the slot already stored there.
        if (slotNo == 0) {
            for (slotNo = 1; slots.ContainsKey(slotNo); slotNo++) { }
        }
        slots[slotNo] = slot;
        IsChanged = true;
        return slotNo;
    }

    public void IncPlayersGeneration()
    {
        playersGeneration++;
        IsChanged = true;
    }

    /// <summary> そのスロットを受け持っている生きた人 </summary>
    public HumanData GetSlotWrapHuman(int slotNo)
    {
        // Slot numbers below 1 never have a wrapper, and without a loaded company there is nothing
        // to search.
        if (slotNo <= 0 || WorldData.Companys == null) { return null; }
        // Returns only the first living human with this WrapSlotNo.
        return WorldData.Companys.ListHumans.Find(h => h.IsLiving && h.WrapSlotNo == slotNo);
    }

    public void SetSlotHairColor(int slotNo, int color)
    {
        SlotPC s = GetSlot(slotNo);
        if (s == null) { return; }
        s.Appearance.CustomHairColor = color;
        IsChanged = true;
    }

    public void SetSlotCostume(int slotNo, uint itemId)
    {
        SlotPC s = GetSlot(slotNo);
        if (s == null) { return; }
        s.CostumeItemId = itemId;
        // Item 0 clears the costume; otherwise the costume ID depends on both the item and the sex
        // stored in the slot.
        s.CostumeId = itemId == 0 ? 0 : CostumeData.GetItemCostumeId(itemId, s.Prof.Sex);
        IsChanged = true;
    }

    public void SetSlotAccessory(int slotNo, AccessoryType type, uint itemId)
    {
        SlotPC s = GetSlot(slotNo);
        if (s == null) { return; }
        s.Accessory.SetEquip(type, itemId);
        IsChanged = true;
    }

    //=== 議会

    public ParliamentaryData Parliament { get { return parliament; } }
    public ParliamentaryData.Policy CurrentPolicy { get { return parliament.CurrentPolicy; } }
    public ParliamentaryData.Policy TargetPolicy { get { return parliament.TargetPolicy; } }
    public List<ParliamentaryData.Policy> OtherPolicys { get { return parliament.OtherPolicys; } }
    public string DiscussionTitle { get { return parliament.Title; } }
    public List<ParliamentaryData.BoardMessage> GetBulletinBoardMessage { get { return parliament.GetBoardMessage; } }
    public bool IsWorkFarm { get { return parliament.IsWorkFarm; } }
    public bool IsEmphasisFarm { get { return parliament.IsEmphasisFarm; } }
    public HumanData TestNewPresident { get { return parliament.TestNewPredident; } }

    public string Policy2String(ParliamentaryData.Policy policy) { return parliament.Policy2String(policy); }
    /// <summary>
    /// Each action here forwards to the parliament and then marks the save changed; the getters
    /// above read without marking.
    /// </summary>
    public void SelectPolicy(HumanData man, ParliamentaryData.Policy policy) { parliament.SelectPolicy(man, policy); IsChanged = true; }
    public void SelectPolicy(HumanData man) { parliament.SelectPolicy(man); IsChanged = true; }
    public void KingSelectPolicy(HumanData king) { parliament.KingSelectPolicy(king); IsChanged = true; }
    public void SetApprovalOrDisapproval(HumanData man, bool approval) { parliament.SetApprovalOrDisapproval(man, approval); IsChanged = true; }
    public ParliamentaryData.Resolution TestResolution() { return parliament.TestResolution; }
    public void FinalizeDiscussion() { parliament.FinalizeDiscussion(); IsChanged = true; }

    /// <summary> 今日の議会の議員（と王）が、まだ選んでいなければ自分で選ぶ。プレイヤーの提案があれば、それを議題に残す </summary>
    public void SelectPolicyAutoNPC()
    {
        // Once the player has proposed a policy, no member picks one automatically, so the
        // player's proposal stays the topic.
        bool proposed = parliament.TargetPolicy != ParliamentaryData.Policy.Unknown && parliament.IsSelected(WorldData.PlayerData);
        foreach (HumanData man in assemblyMembers) {
            if (!proposed && !man.IsPlayer && !parliament.IsSelected(man)) { parliament.SelectPolicy(man); }
        }
        IsChanged = true;
    }

    /// <summary> 日が変わった: 今日が議会の日ならその議題を開き、そうでなければ閉じる（30日の朝は議員の候補を選び直す） </summary>
    public void OpenDiscussion()
    {
        // Init30thMorning runs only when Today.ValueDay is 29, and always before InitDiscussion.
        if (Today.ValueDay == 29) { parliament.Init30thMorning(); }
        parliament.InitDiscussion();
        IsChanged = true;
    }

    /// <summary> まだ票を入れていない議員が賛否を決める </summary>
    public void SetApprovalOrDisapprovalAutoNPC()
    {
        foreach (HumanData man in assemblyMembers) {
            // The player is skipped and votes through SetApprovalOrDisapproval.
            if (!man.IsPlayer) { parliament.TestApprovalOrDisapproval(man); }
        }
        IsChanged = true;
    }

    /// <summary>
    /// Built fresh on each read from the living, non-null company leaders; it is empty when no
    /// company is loaded.
    /// </summary>
    List<HumanData> assemblyMembers
    {
        get {
            List<HumanData> list = new List<HumanData>();
            if (WorldData.Companys != null && WorldData.Companys.Leaders.Members != null) {
                list.AddRange(WorldData.Companys.Leaders.Members.FindAll(h => h != null && h.IsLiving));
            }
            return list;
        }
    }

    //=== 美男美女コンテスト

    List<HumanData> enaCandidates(bool male)
    {
        if (WorldData.Companys == null) { return new List<HumanData>(); }
        List<HumanData> list = WorldData.Companys.ListHumans.FindAll(h => h.IsLiving && !h.IsHide && !h.IsEnemyPvP && h.IsAdult && h.IsSingle && h.IsMale == male);
        // Sorting by ManId keeps the same entrants from one call to the next: with six eligible
        // men, the four with the lowest IDs enter.
        list.Sort((a, b) => a.ManId.CompareTo(b.ManId));
        return list.Count > enaMembers ? list.GetRange(0, enaMembers) : list;
    }

    public List<HumanData> ListEnaMembersMale { get { return enaCandidates(true); } }
    public List<HumanData> ListEnaMembersFemale { get { return enaCandidates(false); } }

    /// <summary> 村人（出場者以外の大人）がそれぞれ一票入れ、一番多い人を選ぶ </summary>
    uint enaVote(List<HumanData> members)
    {
        // With no entrants the result is 0. This also covers the case where no company is loaded,
        // because enaCandidates is then empty.
        if (members.Count == 0) { return 0; }
        int[] votes = new int[members.Count];
        foreach (HumanData voter in WorldData.Companys.ListHumans) {
            // Entrants, the player and children cast no vote. Each voter's choice is a random
            // index, which must fall between 0 and Count - 1.
            if (voter.IsLiving && voter.IsAdult && !voter.IsPlayer && !members.Contains(voter)) {
                votes[UnityUtility.RangeRandom(0, members.Count)]++;
            }
        }
        int best = 0;
        // The strict comparison keeps the earliest entrant on a tie: votes 3, 5, 5, 1 pick index
        // 1, the lower ManId.
        for (int i = 1; i < votes.Length; i++) { if (votes[i] > votes[best]) { best = i; } }
        return members[best].ManId;
    }

    public void NpcEnaVoteMale()
    {
        enaVoteMale = enaVote(ListEnaMembersMale);
        IsChanged = true;
    }

    public void NpcEnaVoteFemale()
    {
        enaVoteFemale = enaVote(ListEnaMembersFemale);
        IsChanged = true;
    }

    /// <summary> 投票の結果を今年の優勝者にする </summary>
    public void EnaCongraturations()
    {
        // Promotes the pending votes to this year's winners; a sex that had no entrants stores 0.
        enaKingId = enaVoteMale;
        enaQueenId = enaVoteFemale;
        enaVoteMale = enaVoteFemale = 0;
        IsChanged = true;
    }

    //=== セーブ

    public void Save5792()
    {
        // Load5792 reads fields back one for one in this order, so changing only one side shifts
        // every later value.
        SaveManager.Write(today);
        SaveManager.Write(playerId);
        kingData.Save5792();
        parliament.Save5792();
        SaveManager.Write(limitSlot);
        // Slots are written as a count, followed by a key and a slot body for each entry.
        SaveManager.Write(slots.Count);
        foreach (var s in slots) {
            SaveManager.Write(s.Key);
            s.Value.Save5792();
        }
        SaveManager.Write(boostLimit);
        SaveManager.Write(boostCharmPC);
        SaveManager.Write(countryExp);
        SaveManager.Write(playersGeneration);
        SaveManager.Write(TodayBorn);
        SaveManager.Write(TodayDead);
        SaveManager.Write(TomorrowDead);
        SaveManager.Write(PregnancyTodayID);
        SaveManager.Write(enaKingId);
        SaveManager.Write(enaQueenId);
        SaveManager.Write(enaVoteMale);
        SaveManager.Write(enaVoteFemale);
        // The area is stored as a ushort and cast back to AreaName on load.
        SaveManager.Write((ushort)currentArea);
        dragonData.Save5792();
    }

    public static SaveInfo Load5792()
    {
        SaveInfo si = new SaveInfo();
        si.today = SaveManager.ReadGameDate();
        si.playerId = SaveManager.ReadUInt();
        si.kingData = KingData.Load5792();
        si.parliament = ParliamentaryData.Load5792();
        si.limitSlot = SaveManager.ReadInt();
        // Reads the count once, then a slot number and body for each entry; a repeated number
        // keeps the last body.
        for (int i = 0, n = SaveManager.ReadInt(); i < n; i++) {
            int no = SaveManager.ReadInt();
            si.slots[no] = SlotPC.Load5792();
        }
        si.boostLimit = SaveManager.ReadDateTime();
        si.boostCharmPC = SaveManager.ReadInt();
        si.countryExp = SaveManager.ReadInt();
        si.playersGeneration = SaveManager.ReadInt();
        si.TodayBorn = SaveManager.ReadManID();
        si.TodayDead = SaveManager.ReadManID();
        si.TomorrowDead = SaveManager.ReadManID();
        si.PregnancyTodayID = SaveManager.ReadUInt();
        si.enaKingId = SaveManager.ReadUInt();
        si.enaQueenId = SaveManager.ReadUInt();
        si.enaVoteMale = SaveManager.ReadUInt();
        si.enaVoteFemale = SaveManager.ReadUInt();
        si.currentArea = (AreaName)SaveManager.ReadUShort();
        si.dragonData = DragonData.Load5792();
        // The constructor marked the object changed and the fields were set directly, so the flag
        // is cleared last to leave a freshly loaded, unmodified state.
        si.IsChanged = false;
        return si;
    }

    /// <summary> 前の主人公の姿（キャラスロット） </summary>
    public partial class SlotPC
    {
        public JobTitle Job;
        public ProfileData Prof;
        public CostumeData Costume;
        public AccessoryData Accessory;
        public AnimalData.Param[] Params;
        public PersonalityData Personality;
        public NativeAbility Talents;
        public EnchantData Enchant;
        public bool IsComplete;
        public uint CostumeId;
        public uint CostumeItemId;
        public uint DefaultWeaponId;

        /// <summary>
        /// Used only by Load5792, which then fills every field from the file.
        /// </summary>
        SlotPC() { }

        public SlotPC(JobTitle job, ProfileData prof, CostumeData costume, AccessoryData accessory, AnimalData.Param[] param, PersonalityData personality, NativeAbility talents, EnchantData enchant, bool isComplete)
        {
            Job = job;
            Prof = prof;
            Costume = costume;
            // Stores a new AccessoryData built from the argument, not the passed object itself.
            Accessory = new AccessoryData(accessory);
            Params = param;
            Personality = personality;
            Talents = talents;
            Enchant = enchant;
            IsComplete = isComplete;
            // With no costume, both costume IDs start at 0.
            CostumeId = costume == null ? 0 : costume.Current;
            CostumeItemId = costume == null || costume.Item == null ? 0 : costume.Item.Id;
        }

        public AppearanceData Appearance { get { return Prof.Appearance; } }

        public void SetEnchant(EnchantData enchant)
        {
            Enchant = enchant;
            // Marks WorldData.SaveData as changed, not this slot directly.
            WorldData.SaveData.IsChanged = true;
        }

        public void Save5792()
        {
            SaveManager.WriteObject(Job);
            Prof.Save5792();
            SaveManager.WriteObject(Accessory);
            // The parameter count comes first, 0 when Params is null; on load this becomes an
            // empty array, never null.
            SaveManager.Write(Params == null ? 0 : Params.Length);
            if (Params != null) {
                foreach (AnimalData.Param p in Params) {
                    SaveManager.Write(p.Now);
                    SaveManager.Write(p.Max);
                    SaveManager.Write(p.Exp);
                }
            }
            SaveManager.WriteObject(Personality);
            SaveManager.WriteObject(Talents);
            // A presence flag comes before the enchant, so a null enchant reads back as null.
            SaveManager.Write(Enchant != null);
            if (Enchant != null) { SaveManager.WriteObject(Enchant); }
            SaveManager.Write(IsComplete);
            SaveManager.Write(CostumeId);
            SaveManager.Write(CostumeItemId);
            SaveManager.Write(DefaultWeaponId);
        }

        public static SlotPC Load5792()
        {
            SlotPC s = new SlotPC();
            s.Job = SaveManager.ReadJobTitle();
            s.Prof = SaveManager.ReadObject<ProfileData>();
            s.Accessory = SaveManager.ReadAccessoryData();
            s.Params = new AnimalData.Param[SaveManager.ReadInt()];
            for (int i = 0; i < s.Params.Length; i++) {
                // Each entry is read as Now, Max and Exp in the order Save5792 wrote them, with
                // Max read as a ushort.
                s.Params[i] = new AnimalData.Param { Now = SaveManager.ReadInt(), Max = SaveManager.ReadUShort(), Exp = SaveManager.ReadInt() };
            }
            s.Personality = SaveManager.ReadPersonalityData();
            s.Talents = SaveManager.ReadNativeAbility();
            s.Enchant = SaveManager.ReadBool() ? SaveManager.ReadObject<EnchantData>() : null;
            s.IsComplete = SaveManager.ReadBool();
            s.CostumeId = SaveManager.ReadUInt();
            s.CostumeItemId = SaveManager.ReadUInt();
            s.DefaultWeaponId = SaveManager.ReadUInt();
            return s;
        }
    }
}
