/*
 * Replaces $(key)$ placeholders in a message string with text from master message records that fit
 * the current game moment and the two characters talking. Convert creates one ConvertMessage per
 * call. Its constructor captures the hour, weather, season values and the blood relation in both
 * directions. TestCondition then filters the whole Master.Message list through chained hour,
 * weather, season, person and character tests. Person tests run public methods named testMsgPerson
 * plus the MsgPerson value name by reflection, and character tests read bool properties named Is
 * plus the MsgCharacter value name, so those names must keep matching.
 */
using System.Collections.Generic;

public class ConvertMessage {
    /// <summary>
    /// Morning, Afternoon, Evening and Night have no explicit case in testMsgHour and match
    /// GameDate.Hour by name. Day and the two combined values have explicit cases. Renaming any
    /// value changes which hours it matches.
    /// </summary>
    public enum MsgHour {
                        None = 0,
                        Day,                        // 日中
                        Morning,                    // 午前
                        Afternoon,                  // 午後
                        Evening,                    // 夕方
                        Night,                      // 夜
                        MorningAndAfternoon,        // 午前/午後
                        EveningAndNight,            // 夕方/夜
    };

    /// <summary>
    /// None and Fine have explicit checks in testMsgWeather. Every other value matches
    /// WeatherData.WeatherType only by name, so each name must equal a member of that enum.
    /// </summary>
    public enum MsgWeather {
                        None = 0,
                        Fine,                       // 晴れ
                        Cloudy,                     // 曇り
                        Rain,                       // 雨
                        Snow,                       // 雪
                        Fog,                        // 霧
    };

    /// <summary>
    /// Spring, Summer, Autumn, Winter, EclipseDay and WhiteNight have no case in testMsgSeason, so
    /// they match only by name against the captured GameDate.Season values. All other values are
    /// tested by day number, holiday flag or the limited event record.
    /// </summary>
    public enum MsgSeason {
                        None = 0,
                        NewYearsDay,                // 元旦
                        Spring,                     // 春
                        Summer,                     // 夏
                        Autumn,                     // 秋
                        Winter,                     // 冬
                        EclipseDay,                 // 正式日食の日
                        WhiteNight,                 // 正式月食の日
                        HarvestDay,                 // 収穫の日
                        BeforeStar,                 // 流星前日
                        Wheat5,                     // 小麦の日
                        Festival7,                  // 船祭り
                        Festival8,                  // お盆
                        Fruit22,                    // 果物祭り
                        Last30,                     // 大晦日
                        NotHoliday,                 // 聖女の祝日以外
                        Holiday,                    // 聖女の祝日当日
                        ActiveEvent,                // 日食・月食のイベント中
    };

    /// <summary>
    /// Each value except None needs a public method named testMsgPerson followed by the value name.
    /// It must also be listed in listSingles or listPairs, unless it is Butler1 or Butler2.
    /// Otherwise testMsgPerson returns false for it, or the method lookup comes back null.
    /// </summary>
    public enum MsgPerson {
                        None = 0,
                        Male,                       // 男
                        Female,                     // 女
                        Boy,                        // 男の子
                        Girl,                       // 女の子
                        Adult,                      // 大人
                        Child,                      // 子供
                        Elder,                      // 年上
                        Younger,                    // 年下
                        YoungerMale,                // 男の年下
                        YoungerFemale,              // 女の年下
                        Lover,                      // 恋人
                        Mate,                       // パートナー
                        BestFriend,                 // 親友
                        CloseFriendMale,            // 男の仲良し
                        CloseFriendFemale,          // 女の仲良し
                        FriendMale,                 // 男の友達
                        FriendFemale,               // 女の友達
                        Acquaintance,               // 顔見知り
                        GrandFather,                // 祖父
                        GrandMother,                // 祖母
                        Father,                     // 父親
                        Mother,                     // 母親
                        StepFather,                 // 義父
                        StepMother,                 // 義母
                        MyChild,                    // 自分の子供
                        MyChildMajor,               // 自分の成人した子供
                        MyChildMinor,               // 自分の未成年の子供
                        Son,                        // 息子
                        Daughter,                   // 娘
                        ElderSister,                // 姉
                        YoungerSister,              // 妹
                        ElderBrother,               // 兄
                        YoungerBrother,             // 弟
                        RelationElder,              // 暦上の年上
                        Monarch,                    // 国王
                        Prince,                     // 王子
                        WarriorMajor,               // 戦士長
                        WarriorMinor,               // 戦士団員
                        KnightMajor,                // 騎士長
                        KnightMinor,                // 騎士団員
                        StrikerMajor,               // 剣士長
                        StrikerMinor,               // 剣士団員
                        GunnerMajor,                // 召喚士長
                        GunnerMinor,                // 召喚士団員
                        Worker,                     // 農夫
                        Citizen,                    // 住民
                        Traveler,                   // 旅人
                        Butler1,                    // 給仕係
                        Butler2,                    // 司書
                        Baby,                       // 赤ん坊
                        ExecutiveAcquaintance,      // 要職の顔見知り
                        Family,                     // 家族(姉、妹、兄、弟以外)
                        ElderFamily,                // 年上の家族(姉、兄以外)
                        YoungerFamily,              // 年下の家族(妹、弟以外)
                        Sibling,                    // 兄弟(姉、妹、兄、弟)
                        ElderSibling,               // 年上の兄弟(姉、兄)
                        YoungerSibling,             // 年下の兄弟(妹、弟)
                        Friend,                     // 友達(親戚以外)
                        Parents,                    // 両親
                        NPC,                        // プレイヤー以外
                        PC,                         // プレイヤー
                        Student,                    // 寺子
                        Toddler,                    // 幼児
                        SonMinor,                   // 男の子供(未成年)
                        SonMajor,                   // 男の子供(成人)
                        DaughterMinor,              // 女の子供(未成年)
                        DaughterMajor,              // 女の子供(成人)
                        CloseMaleMinor,             // 男の仲良し(未成年)
                        CloseFemaleMinor,           // 女の仲良し(未成年)
                        FriendFemaleMinor,          // 女の友達(未成年)
                        FriendMaleMinor,            // 男の友達(未成年)
                        FamilyMinor,                // 家族(未成年)
                        FamilyBoyMinor,             // 男の家族(未成年)
                        FamilyGirlMinor,            // 女の家族(未成年)
                        Fiance,                     // 婚約者
    };

    /// <summary>
    /// Each value except None is checked through a bool property named Is followed by the value
    /// name, on the runtime type of the AnimalData being tested. Adding a value therefore requires
    /// that property.
    /// </summary>
    public enum MsgCharacter {
                        None = 0,
                        Gentle3,
                        Gentle2,
                        Gentle1,
                        Gentle0,
                        GentlePos,
                        GentleNeg,
                        Positive3,
                        Positive2,
                        Positive1,
                        Positive0,
                        Diligent3,
                        Diligent2,
                        Diligent1,
                        Diligent0
    };

    /// <summary>
    /// Kinds judged on the tested human alone. Their test methods take a single HumanData argument.
    /// </summary>
    private static MsgPerson[] listSingles = {
                        MsgPerson.Male, MsgPerson.Female, MsgPerson.Boy, MsgPerson.Girl, MsgPerson.Adult, MsgPerson.Child,
                        MsgPerson.Monarch, MsgPerson.Prince, MsgPerson.WarriorMajor, MsgPerson.WarriorMinor,
                        MsgPerson.KnightMajor, MsgPerson.KnightMinor, MsgPerson.StrikerMajor, MsgPerson.StrikerMinor,
                        MsgPerson.GunnerMajor, MsgPerson.GunnerMinor, MsgPerson.Worker, MsgPerson.Citizen,
                        MsgPerson.Traveler, MsgPerson.Baby, MsgPerson.NPC, MsgPerson.PC, MsgPerson.Student, MsgPerson.Toddler
    };

    /// <summary>
    /// Kinds judged on the tested human relative to the other party, and their methods take (me,
    /// you). They are tested only when the two have different AnimalId values and both are human.
    /// Together with listSingles, Butler1 and Butler2, every non-None MsgPerson value appears
    /// exactly once.
    /// </summary>
    private static MsgPerson[] listPairs = {
                        MsgPerson.Elder, MsgPerson.Younger, MsgPerson.YoungerMale, MsgPerson.YoungerFemale, MsgPerson.Lover,
                        MsgPerson.Mate, MsgPerson.BestFriend, MsgPerson.CloseFriendMale, MsgPerson.CloseFriendFemale,
                        MsgPerson.FriendMale, MsgPerson.FriendFemale, MsgPerson.Acquaintance,
                        MsgPerson.GrandFather, MsgPerson.GrandMother, MsgPerson.Father, MsgPerson.Mother, MsgPerson.StepFather, MsgPerson.StepMother,
                        MsgPerson.MyChild, MsgPerson.MyChildMajor, MsgPerson.MyChildMinor, MsgPerson.Son, MsgPerson.Daughter,
                        MsgPerson.ElderSister, MsgPerson.YoungerSister, MsgPerson.ElderBrother, MsgPerson.YoungerBrother,
                        MsgPerson.RelationElder, MsgPerson.ExecutiveAcquaintance,
                        MsgPerson.Family, MsgPerson.ElderFamily, MsgPerson.YoungerFamily, MsgPerson.Sibling,
                        MsgPerson.ElderSibling, MsgPerson.YoungerSibling, MsgPerson.Friend, MsgPerson.Parents,
                        MsgPerson.SonMinor, MsgPerson.SonMajor, MsgPerson.DaughterMinor, MsgPerson.DaughterMajor,
                        MsgPerson.CloseMaleMinor, MsgPerson.CloseFemaleMinor, MsgPerson.FriendFemaleMinor, MsgPerson.FriendMaleMinor,
                        MsgPerson.FamilyMinor, MsgPerson.FamilyBoyMinor, MsgPerson.FamilyGirlMinor, MsgPerson.Fiance
    };

    /// <summary>
    /// Captured once in the constructor, so every record tested by this instance sees the same
    /// hour.
    /// </summary>
    private GameDate.Hour           curHour;
    /// <summary>
    /// Starts as the global current weather. The constructor may replace it when the player is in
    /// an inside area.
    /// </summary>
    private WeatherData.WeatherType curWeather;
    /// <summary>
    /// Both season values are compared by name in testMsgSeason: the season-day value first, then
    /// the four-season value.
    /// </summary>
    private GameDate.Season         curSeasonV;
    private GameDate.Season         curSeason4;
    /// <summary>
    /// Copies of listSingles and listPairs, built on first use in testMsgPerson.
    /// </summary>
    private List<MsgPerson>         cacheSingles;
    private List<MsgPerson>         cachePairs;
    /// <summary>
    /// me2you is GetRelation(speaker, listener) and you2me is GetRelation(listener, speaker). Both
    /// are Unknown unless both sides are human. getRelation chooses between them.
    /// </summary>
    private BloodData.Relation      me2you;
    private BloodData.Relation      you2me;
    private AnimalData              speaker;
    private AnimalData              listener;

    /// <summary>
    /// Dereferences spk and lsn directly, so neither may be null. The world state is read once
    /// here; later changes do not affect this instance.
    /// </summary>
    public ConvertMessage(AnimalData spk, AnimalData lsn) {
        curHour     = WorldData.SaveData.Today.ValueHour;
        curWeather  = WorldData.CurrentWeather;

        HumanData   pd  = WorldData.PlayerData;
        if (pd != null) {
            // Inside areas override the weather. Star days and white nights force Clear; otherwise
            // the Plain zone's weather is used if that zone exists. If no branch applies, the
            // global weather stays.
            if (AreaData.IsInside(pd.NowArea)) {
                if (WorldData.SaveData.Today.IsStarDay) {
                    curWeather = WeatherData.WeatherType.Clear;
                }
                else if (WorldData.SaveData.Today.IsWhiteNight) {
                    curWeather = WeatherData.WeatherType.Clear;
                }
                else if (WorldData.Weathers.ContainsKey(AreaData.WeatherZone.Plain)) {
                    curWeather = WorldData.Weathers[AreaData.WeatherZone.Plain].CurrentWeather;
                }
            }
        }

        curSeasonV  = WorldData.SaveData.Today.ValueSeasonDay;
        curSeason4  = WorldData.SaveData.Today.ValueSeason4;

        speaker     = spk;
        listener    = lsn;

        // Relations need human profiles. When either side is not human, both directions are
        // Unknown, so every relation-based person test fails.
        if (spk.IsHuman && lsn.IsHuman) {
            me2you      = BloodData.GetRelation(spk.GetHuman.Profile, lsn.GetHuman.Profile);
            you2me      = BloodData.GetRelation(lsn.GetHuman.Profile, spk.GetHuman.Profile);
        }
        else {
            me2you      = you2me = BloodData.Relation.Unknown;
        }
    }

    /// <summary>
    /// None matches any hour. Example with curHour Evening: Day is true because the hour is not
    /// Night, MorningAndAfternoon is false, EveningAndNight is true, and Evening is true through
    /// the name comparison below.
    /// </summary>
    private bool testMsgHour(MsgHour mh) {
        switch (mh) {
            case MsgHour.None:                  return true;
            case MsgHour.Day:                   return (curHour != GameDate.Hour.Night);
            case MsgHour.MorningAndAfternoon:   return (curHour == GameDate.Hour.Morning || curHour == GameDate.Hour.Afternoon);
            case MsgHour.EveningAndNight:       return (curHour == GameDate.Hour.Evening || curHour == GameDate.Hour.Night);
            default:                            break;
        }

        // Compares enum names as text, so Morning matches only GameDate.Hour.Morning. A name with
        // no counterpart in GameDate.Hour never matches.
        return mh.ToString().Equals(curHour.ToString());
    }

    private bool testMsgWeather(MsgWeather mw) {
        // None always matches. Fine returns true on Clear; otherwise it falls through to the name
        // comparison.
        if (mw == MsgWeather.None) {
            return true;
        }
        else if (mw == MsgWeather.Fine) {
            if (curWeather == WeatherData.WeatherType.Clear) {
                return true;
            }
        }

        // Example: MsgWeather.Rain matches only when the current weather value is named Rain.
        if (curWeather.ToString().Equals(mw.ToString())) {
            return true;
        }

        return false;
    }

    private bool testMsgSeason(MsgSeason ms) {
        // Reads Today again rather than using the captured fields, for the day number, the holiday
        // flag and the event check.
        GameDate    gd  = WorldData.SaveData.Today;

        switch (ms) {
            case MsgSeason.None:                return true;
            // These cases compare GameDate.ValueDay with a constant and ignore the season fields.
            // HarvestDay and Festival8 both test 7, so both match on such a day.
            case MsgSeason.NewYearsDay:         return (gd.ValueDay == 0);
            case MsgSeason.HarvestDay:          return (gd.ValueDay == 7);
            case MsgSeason.BeforeStar:          return (gd.ValueDay == 18);
            case MsgSeason.Wheat5:              return (gd.ValueDay == 4);
            case MsgSeason.Festival7:           return (gd.ValueDay == 6);
            case MsgSeason.Festival8:           return (gd.ValueDay == 7);
            case MsgSeason.Fruit22:             return (gd.ValueDay == 21);
            case MsgSeason.Last30:              return (gd.ValueDay == 29);
            case MsgSeason.NotHoliday:          return (! gd.IsHoliday);
            case MsgSeason.Holiday:             return gd.IsHoliday;
            // True only when a limited event record exists and its IsActiveDate is set. A null
            // record gives false.
            case MsgSeason.ActiveEvent:         {
                                                MasterLimitedEvent  le  = Master.GetLimitedEventRecord();
                                                if (le != null) {
                                                    if (le.IsActiveDate) {
                                                        return true;
                                                    }
                                                }
                                                return false;
                                                }
            default: break;
        }

        // Values without a case compare by name, first with the season-day value and then with the
        // four-season value. A match on either one is enough.
        string  msStr   = ms.ToString();
        if (msStr.Equals(curSeasonV.ToString())) {
            return true;
        }
        if (msStr.Equals(curSeason4.ToString())) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// me is the party the condition describes and must be this instance's speaker or listener,
    /// matched by AnimalId. The other party becomes you. If me is neither, the test fails.
    /// </summary>
    private bool testMsgPerson(MsgPerson mp, AnimalData me) {
        if (mp == MsgPerson.None) {
            return true;
        }

        AnimalData      you;
        if (speaker.AnimalId == me.AnimalId) {
            you = listener;
        }
        else if (listener.AnimalId == me.AnimalId) {
            you = speaker;
        }
        else {
            return false;
        }

        // The method name is built from the enum value. Type.GetMethod(string) finds only public
        // members and throws on overloads, so each test method must stay public and have a unique
        // name. A missing method leaves m null.
        string  keyStr  = "testMsgPerson" + mp.ToString();

        // Butler kinds are checked on me's steward data, with no human or pair check. Their
        // methods return false for a null steward.
        if ((mp == MsgPerson.Butler1) || (mp == MsgPerson.Butler2)) {
            System.Type         t   = GetType();
            System.Reflection.MethodInfo    m = t.GetMethod(keyStr);
            return (bool)m.Invoke(this, new object[] { me.GetSteward });
        }

        if (cachePairs == null) {
            cachePairs = new List<MsgPerson>(listPairs);
        }

        // Pair kinds need two distinct animals that are both human; a pair kind with a non-human
        // side reaches the final false. When me and you share an AnimalId, pair kinds take the
        // single-kind branch and fail there, because they are not in listSingles.
        if (me.AnimalId != you.AnimalId && cachePairs.FindIndex((MsgPerson p) => { return p == mp; }) >= 0) {
            if (me.IsHuman && you.IsHuman) {
                System.Type         t   = GetType();
                System.Reflection.MethodInfo    m = t.GetMethod(keyStr);
                return (bool)m.Invoke(this, new object[] { me.GetHuman, you.GetHuman });
            }
        }
        else if (me.IsHuman) {
            if (cacheSingles == null) {
                cacheSingles = new List<MsgPerson>(listSingles);
            }

            if (cacheSingles.FindIndex((MsgPerson s) => { return s == mp; }) >= 0) {
                System.Type         t   = GetType();
                System.Reflection.MethodInfo    m = t.GetMethod(keyStr);
                return (bool)m.Invoke(this, new object[] { me.GetHuman });
            }
        }

        return false;
    }

    /// <summary>
    /// Sex tests also check the age group. A male child matches Boy, not Male.
    /// </summary>
    public bool testMsgPersonMale(HumanData me) {
        return (me.IsAdult && me.IsMale);
    }

    public bool testMsgPersonFemale(HumanData me) {
        return (me.IsAdult && me.IsFemale);
    }

    public bool testMsgPersonBoy(HumanData me) {
        return (me.IsChild && me.IsMale);
    }

    public bool testMsgPersonGirl(HumanData me) {
        return (me.IsChild && me.IsFemale);
    }

    public bool testMsgPersonAdult(HumanData me) {
        return me.IsAdult;
    }

    public bool testMsgPersonChild(HumanData me) {
        return me.IsChild;
    }

    /// <summary>
    /// Calls you.Profile.IsElder(me.Profile). testMsgPersonYounger swaps the arguments, and the
    /// YoungerMale and YoungerFemale tests reuse that swapped order with a sex check.
    /// </summary>
    public bool testMsgPersonElder(HumanData me, HumanData you) {
        return you.Profile.IsElder(me.Profile);
    }

    public bool testMsgPersonYounger(HumanData me, HumanData you) {
        return me.Profile.IsElder(you.Profile);
    }

    public bool testMsgPersonYoungerMale(HumanData me, HumanData you) {
        return (me.IsMale && me.Profile.IsElder(you.Profile));
    }

    public bool testMsgPersonYoungerFemale(HumanData me, HumanData you) {
        return (me.IsFemale && me.Profile.IsElder(you.Profile));
    }

    /// <summary>
    /// A fiance also counts, so every Fiance match is also a Lover match.
    /// </summary>
    public bool testMsgPersonLover(HumanData me, HumanData you) {
        return (me.IsLover(you) || me.IsFiance(you));
    }

    public bool testMsgPersonMate(HumanData me, HumanData you) {
        return me.IsHusband(you);
    }

    public bool testMsgPersonBestFriend(HumanData me, HumanData you) {
        return me.IsBestFriend(you);
    }
    
    /// <summary>
    /// Close friend and friend tests read only me's side, through IsGoodFriend or IsFriend, plus
    /// me's sex.
    /// </summary>
    public bool testMsgPersonCloseFriendMale(HumanData me, HumanData you) {
        return (me.IsMale && me.IsGoodFriend(you));
    }

    public bool testMsgPersonCloseFriendFemale(HumanData me, HumanData you) {
        return (me.IsFemale && me.IsGoodFriend(you));
    }
    
    public bool testMsgPersonFriendMale(HumanData me, HumanData you) {
        return (me.IsMale && me.IsFriend(you));
    }

    public bool testMsgPersonFriendFemale(HumanData me, HumanData you) {
        return (me.IsFemale && me.IsFriend(you));
    }

    /// <summary>
    /// True when the two have different home areas and neither lists the other above
    /// FriendRank.Know. Two people with no friend entries at all also count.
    /// </summary>
    public bool testMsgPersonAcquaintance(HumanData me, HumanData you) {
        if (! AreaNameExt.IsEqual(me.HomeArea, you.HomeArea)) {
            if (noListFriend(me, you) && noListFriend(you, me)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true unless both are non-null and me's friend list holds you at a rank above Know. A
    /// null argument or a missing entry gives true. The comparison relies on FriendRank being
    /// declared so that closer ranks compare greater.
    /// </summary>
    private bool noListFriend(HumanData me, HumanData you) {
        if (me != null && you != null) {
            int findIndex = me.FindFriendIndex(you.ManId);
            if (findIndex >= 0) {
                FriendRank  rank    = me.ListFriends[findIndex].Rank;
                if (rank > FriendRank.Know) {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Compares the human's ManId with the speaker's and listener's AnimalId. The speaker gets
    /// you2me and the listener gets me2you, so in both cases the result is GetRelation with the
    /// other party's profile first. Any other human, or null, gives Unknown.
    /// </summary>
    private BloodData.Relation getRelation(HumanData me) {
        if (me != null) {
            if (me.ManId == speaker.AnimalId) {
                return you2me;
            }
            else if (me.ManId == listener.AnimalId) {
                return me2you;
            }
        }

        return BloodData.Relation.Unknown;
    }

    /// <summary>
    /// Relation-based tests ignore you and use getRelation, so they can match only when me is this
    /// instance's speaker or listener.
    /// </summary>
    public bool testMsgPersonGrandFather(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.GrandFather);
    }

    public bool testMsgPersonGrandMother(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.GrandMother);
    }

    public bool testMsgPersonFather(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.Father);
    }

    public bool testMsgPersonMother(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.Mother);
    }

    /// <summary>
    /// StepFather and StepMother map to FatherInLaw and MotherInLaw.
    /// </summary>
    public bool testMsgPersonStepFather(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.FatherInLaw);
    }

    public bool testMsgPersonStepMother(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.MotherInLaw);
    }

    /// <summary>
    /// Daughter, Son and the generic Child relation all count. MyChildMajor and MyChildMinor add
    /// IsAdult or IsChild on top of this.
    /// </summary>
    public bool testMsgPersonMyChild(HumanData me, HumanData you) {
        switch (getRelation(me)) {
            case BloodData.Relation.Daughter:
            case BloodData.Relation.Son:
            case BloodData.Relation.Child:
                return true;
            default:
                break;
        }

        return false;
    }

    public bool testMsgPersonMyChildMajor(HumanData me, HumanData you) {
        return (me.IsAdult && testMsgPersonMyChild(me, you));
    }

    public bool testMsgPersonMyChildMinor(HumanData me, HumanData you) {
        return (me.IsChild && testMsgPersonMyChild(me, you));
    }

    public bool testMsgPersonSon(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.Son);
    }

    public bool testMsgPersonDaughter(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.Daughter);
    }

    /// <summary>
    /// Sister and brother kinds map to the Oldest and Little relation values.
    /// </summary>
    public bool testMsgPersonElderSister(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.OldestSister);
    }

    public bool testMsgPersonYoungerSister(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.LittleSister);
    }

    public bool testMsgPersonElderBrother(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.OldestBrother);
    }

    public bool testMsgPersonYoungerBrother(HumanData me, HumanData you) {
        return (getRelation(me) == BloodData.Relation.LittleBrother);
    }

    public bool testMsgPersonRelationElder(HumanData me, HumanData you) {
        // Compares Relation values by declaration order. It passes for relations declared at or
        // before GrandmotherInLaw, provided the Elder test also holds. Whether Unknown passes
        // depends on where it sits in BloodData.Relation.
        return (testMsgPersonElder(me, you) && getRelation(me) <= BloodData.Relation.GrandmotherInLaw);
    }

    public bool testMsgPersonMonarch(HumanData me) {
        // Requires a completed coronation. testMsgPersonPrince covers a king before coronation and
        // the recorded successor, so one human cannot match both through the king flag.
        return me.IsKing && WorldData.SaveData.KingData.IsCoronation;
    }

    public bool testMsgPersonPrince(HumanData me) {
        return ((me.IsKing && !WorldData.SaveData.KingData.IsCoronation) || (WorldData.SaveData.KingData.SuccessorId == me.ManId));
    }

    public bool testMsgPersonWarriorMajor(HumanData me) {
        // Any of the three leader flags is enough. WarriorMinor instead accepts IsFighter or
        // Gunner company membership.
        return (me.IsKnightOld || me.IsStrikerOld || me.IsGunnerOld);
    }

    public bool testMsgPersonWarriorMinor(HumanData me) {
        return (me.IsFighter || me.Company == HumanData.Group.Gunner);
    }

    public bool testMsgPersonKnightMajor(HumanData me) {
        return me.IsKnightOld;
    }

    public bool testMsgPersonKnightMinor(HumanData me) {
        return (me.Company == HumanData.Group.Knight);
    }

    public bool testMsgPersonStrikerMajor(HumanData me) {
        return me.IsStrikerOld;
    }

    public bool testMsgPersonStrikerMinor(HumanData me) {
        return (me.Company == HumanData.Group.Striker);
    }

    public bool testMsgPersonGunnerMajor(HumanData me) {
        return me.IsGunnerOld;
    }

    public bool testMsgPersonGunnerMinor(HumanData me) {
        return (me.Company == HumanData.Group.Gunner);
    }

    public bool testMsgPersonWorker(HumanData me) {
        return (me.Company == HumanData.Group.Farmer);
    }

    public bool testMsgPersonCitizen(HumanData me) {
        // Only adults who are not travelers match; children never do.
        return (me.IsAdult && ! me.IsTraveler);
    }

    public bool testMsgPersonTraveler(HumanData me) {
        return me.IsTraveler;
    }

    public bool testMsgPersonButler1(StewardData me) {
        // Accepts null because testMsgPerson passes the steward data as it comes.
        return (me != null) ? (me.Company == StewardData.Group.Tavern) : false;
    }

    public bool testMsgPersonButler2(StewardData me) {
        return (me != null) ? (me.Company == StewardData.Group.Library) : false;
    }

    public bool testMsgPersonBaby(HumanData me) {
        return me.IsBaby;
    }

    public bool testMsgPersonExecutiveAcquaintance(HumanData me, HumanData you) {
        // Only adults in the six listed companies qualify, and they must also pass the
        // acquaintance test. Other companies and non-adults give false.
        if (me.IsAdult) {
            switch (me.Company) {
                case HumanData.Group.Royal:
                case HumanData.Group.Temple:
                case HumanData.Group.Knight:
                case HumanData.Group.Striker:
                case HumanData.Group.Gunner:
                case HumanData.Group.Farmer:
                    return testMsgPersonAcquaintance(me, you);
                default:
                    break;
            }
        }
        return false;
    }

    public bool testMsgPersonFamily(HumanData me, HumanData you) {
        // Passes you first and me second to TestSpeakFamily. ElderFamily and YoungerFamily add the
        // same IsElder orders as the Elder and Younger tests.
        return BloodData.TestSpeakFamily(you, me);
    }

    public bool testMsgPersonElderFamily(HumanData me, HumanData you) {
        return (you.Profile.IsElder(me.Profile) && BloodData.TestSpeakFamily(you, me));
    }

    public bool testMsgPersonYoungerFamily(HumanData me, HumanData you) {
        return (me.Profile.IsElder(you.Profile) && BloodData.TestSpeakFamily(you, me));
    }

    public bool testMsgPersonSibling(HumanData me, HumanData you) {
        // True when me's ManId is in you's Brothers list. Only you's list is read, and a null or
        // empty list gives false.
        List<uint>  brothers    = you.Profile.Brothers;
        if (brothers != null) {
            if (brothers.Count > 0) {
                if (brothers.FindIndex((uint b) => { return b == me.ManId; }) >= 0) {
                    return true;
                }
            }
        }
        return false;
    }

    public bool testMsgPersonElderSibling(HumanData me, HumanData you) {
        // Combines the sibling test with the IsElder order of the Elder test. YoungerSibling uses
        // the swapped order.
        if (testMsgPersonSibling(me, you)) {
            if (you.Profile.IsElder(me.Profile)) {
                return true;
            }
        }
        return false;
    }

    public bool testMsgPersonYoungerSibling(HumanData me, HumanData you) {
        if (testMsgPersonSibling(me, you)) {
            if (me.Profile.IsElder(you.Profile)) {
                return true;
            }
        }
        return false;
    }

    public bool testMsgPersonFriend(HumanData me, HumanData you) {
        // Excludes family per TestSpeakFamily. Then me's friend entry for you must be GoodFriend
        // or higher but not Husband. This relies on FriendRank ordering, and only me's list is
        // read.
        if (! BloodData.TestSpeakFamily(you, me)) {
            int findIndex = me.FindFriendIndex(you.ManId);
            if (findIndex >= 0) {
                FriendRank  rank    = me.ListFriends[findIndex].Rank;
                if (rank >= FriendRank.GoodFriend) {
                    if (rank != FriendRank.Husband) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool testMsgPersonParents(HumanData me, HumanData you) {
        // True when me's ManId is among you's parents. A null or empty list gives false.
        List<uint>  parents     = you.Profile.Parents;
        if (parents != null) {
            if (parents.Count > 0) {
                if (parents.FindIndex((uint p) => { return p == me.ManId; }) >= 0) {
                    return true;
                }
            }
        }
        return false;
    }

    public bool testMsgPersonNPC(HumanData me) {
        // NPC and PC are exact opposites on IsPlayer.
        return ! me.IsPlayer;
    }

    public bool testMsgPersonPC(HumanData me) {
        return me.IsPlayer;
    }

    public bool testMsgPersonStudent(HumanData me) {
        return me.IsStudent;
    }

    public bool testMsgPersonToddler(HumanData me) {
        return me.IsToddler;
    }

    public bool testMsgPersonSonMinor(HumanData me, HumanData you) {
        // These minor variants test ! me.IsAdult, while MyChildMinor tests IsChild. The two agree
        // only if every non-adult has IsChild set.
        return (! me.IsAdult && testMsgPersonSon(me, you));
    }

    public bool testMsgPersonSonMajor(HumanData me, HumanData you) {
        return (me.IsAdult && testMsgPersonSon(me, you));
    }

    public bool testMsgPersonDaughterMinor(HumanData me, HumanData you) {
        return (! me.IsAdult && testMsgPersonDaughter(me, you));
    }

    public bool testMsgPersonDaughterMajor(HumanData me, HumanData you) {
        return (me.IsAdult && testMsgPersonDaughter(me, you));
    }

    public bool testMsgPersonCloseMaleMinor(HumanData me, HumanData you) {
        return (! me.IsAdult && testMsgPersonCloseFriendMale(me, you));
    }

    public bool testMsgPersonCloseFemaleMinor(HumanData me, HumanData you) {
        return (! me.IsAdult && testMsgPersonCloseFriendFemale(me, you));
    }

    public bool testMsgPersonFriendFemaleMinor(HumanData me, HumanData you) {
        return (! me.IsAdult && testMsgPersonFriendFemale(me, you));
    }

    public bool testMsgPersonFriendMaleMinor(HumanData me, HumanData you) {
        return (! me.IsAdult && testMsgPersonFriendMale(me, you));
    }

    public bool testMsgPersonFamilyMinor(HumanData me, HumanData you) {
        return (! me.IsAdult && testMsgPersonFamily(me, you));
    }

    public bool testMsgPersonFamilyBoyMinor(HumanData me, HumanData you) {
        // Combines not-adult, the sex flag and the family test.
        return (! me.IsAdult && me.IsMale && testMsgPersonFamily(me, you));
    }

    public bool testMsgPersonFamilyGirlMinor(HumanData me, HumanData you) {
        return (! me.IsAdult && me.IsFemale && testMsgPersonFamily(me, you));
    }

    public bool testMsgPersonFiance(HumanData me, HumanData you) {
        return me.IsFiance(you);
    }

    /// <summary>
    /// Reads the property named Is plus the value name from the runtime type of who; for example,
    /// Gentle3 reads IsGentle3. Non-human animals never match. A missing property leaves p null.
    /// </summary>
    private bool testMsgCharacter(MsgCharacter mc, AnimalData who) {
        if (mc == MsgCharacter.None) {
            return true;
        }

        if (who.IsHuman) {
            System.Type                     t   = who.GetType();
            System.Reflection.PropertyInfo  p   = t.GetProperty("Is" + mc.ToString());

            return (bool)p.GetValue(who, null);
        }

        return false;
    }

    /// <summary>
    /// A null record fails. Checks run in this order: hour, weather, season, speaker kind, listener
    /// kind, speaker character, listener character. The first false stops the chain, so the
    /// reflective person and character checks run only for records that passed the earlier ones.
    /// </summary>
    public bool TestCondition(MasterMessage msg) {
        if (msg != null) {
            if (testMsgHour(msg.Hour)) {
                if (testMsgWeather(msg.Weather)) {
                    if (testMsgSeason(msg.Season)) {
                        if (testMsgPerson(msg.Speaker, speaker)) {
                            if (testMsgPerson(msg.Listener, listener)) {
                                if (testMsgCharacter(msg.Character, speaker)) {
                                    if (testMsgCharacter(msg.YouCharacter, listener)) {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Placeholder delimiters shared by getKeyword and the replacement in Convert.
    /// </summary>
    private static string    headKey    { get { return "$("; } }
    private static string    footKey    { get { return ")$"; } }

    /// <summary>
    /// Returns the text between the first opener and the next closer, or null when msg is null or
    /// empty, has no opener, has no closer, or holds an empty key.
    /// </summary>
    private static string getKeyword(string msg) {
        if (! string.IsNullOrEmpty(msg)) {
            int     head    = msg.IndexOf(headKey);
            if (head >= 0) {
                int     foot    = msg.IndexOf(footKey, head);
                // head moves past the two-character opener, while the closer search starts at the
                // opener itself. Example: in "Hi $(name)$!" the opener is at 3 and the closer at
                // 9; head becomes 5, giving "name". For "$()$" the closer sits exactly at the
                // moved head, so foot > head fails and null is returned.
                head += 2;
                if (foot > head) {
                    return msg.Substring(head, foot - head);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns msg unchanged when it is null or contains no opener. Records are filtered once for
    /// this speaker and listener, and each key is then looked up only among the records that
    /// passed.
    /// </summary>
    public static string Convert(string msg, AnimalData spk, AnimalData lsn) {
        if (msg != null) {
            if (msg.IndexOf("$(") >= 0) {
                ConvertMessage  cm      = new ConvertMessage(spk, lsn);
                if (cm != null) {
                    List<MasterMessage> li  = Master.Message;
                    if (li != null) {
                        li  = li.FindAll((MasterMessage m) => { return cm.TestCondition(m); });
                        if (li != null) {
                            if (li.Count > 0) {
                                // Each pass rescans msg from the start, so placeholders inside
                                // inserted text are expanded in later passes. The loop ends when
                                // no well-formed key remains, or at the first key with no matching
                                // record, leaving that placeholder and any later ones in place.
                                for (string key = getKeyword(msg); key != null; key = getKeyword(msg)) {
                                    // When several passing records share a key, the first one in
                                    // Master.Message order is used.
                                    MasterMessage   r  = li.Find((MasterMessage m) => { return m.Key.Equals(key); });
                                    if (r != null) {
                                        // Replace swaps every occurrence of the same placeholder
                                        // at once, so repeated keys cost a single pass.
                                        msg = msg.Replace(headKey + key + footKey, r.Message);
                                    } else {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return msg;
    }
}
