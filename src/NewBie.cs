/*
 * Runs the client side of the new-player guide. The guide step comes from the player's task data,
 * and that step decides where the player and a follower are placed. Helper checks look at carried
 * items and attributes, and getters pick which localized lines are shown. Step reads the task
 * "newbie@<rid>" on every access and falls back to 999999 when there is none; InNewbie only holds
 * up to 2000, so that fallback counts as outside the guide. Init must run before the login it
 * should react to, so its handler can move steps 410 to 440 on to 2000. The dialogue getters pick
 * one of five localized strings by the user's "style" value, and the two Record methods send
 * player actions, tagged with the current step, through CmdRecordNewbieOperStep only while the
 * guide is active.
 */
using UnityEngine;
using Logic;
using Logic.LPC;

/// <summary>
/// The class holds no fields of its own: every member recomputes its answer from ME, TaskM, MenuM
/// and the other managers at the moment it is called.
/// </summary>
public static class NewBie
{
    /// <summary>
    /// Each call adds one more login handler, so calling Init twice sends the step change twice on
    /// every login. A handler added after a login has fired only reacts to later logins.
    /// </summary>
    public static void Init()
    {
        // 登录成功后，跳转到合适的step
        ME.eventLoginOK += delegate ()
        {
            // Both bounds are inclusive: steps 410 through 440 are sent to 2000, the largest value
            // InNewbie still accepts, while 409 or 441 are left alone. Step is read when the event
            // fires. With no task data it is 999999, so nothing is sent.
            if(Step >= 410 && Step <= 440)
            {
                //需要调整的步骤
                Logic.Operation.CmdNewbieChangeState.Go(2000);
            }
        };
    }

    /// <summary>
    /// 当前步骤数
    /// </summary>
    public static int Step
    {
        get
        {
            // The key joins the fixed prefix and the player's rid with '@', so rid 12345 gives
            // "newbie@12345". Nothing is cached: each read of Step queries TaskM again.
            var node = TaskM.GetTaskInfo(string.Format("{0}@{1}", "newbie", ME.GetRid()));
            // A missing task or a missing "state" entry yields 999999. That value is above 2000,
            // so InNewbie is false, and GetMyPos falls to its final default branch.
            if (node == null || node.AsMapping["state"] == null)
                return 999999;
            return node.AsMapping["state"].AsInt;
        }
    }

    /// <summary>
    /// 是否在新手引导过程中
    /// </summary>
    public static bool InNewbie
    {
        get
        {
            // Any step up to and including 2000 counts, zero and negative values too; only the
            // 999999 fallback and other values above 2000 do not.
            return Step <= 2000;
        }
    }

    /// <summary>
    /// Looks up the model table row for m.modelID, reads its "stand" clip name and plays that clip
    /// on the AnimationPlay component of the model's own GameObject.
    /// </summary>
    public static void Idle(CharModel m)
    {
        IRow row = ModelM.GetModelInfo(m.modelID);
        string stand = row.Query<string>("stand");
        var gen = m.gameObject;
        var ap = gen.GetComponent<AnimationPlay>();
        // The model row and the AnimationPlay component must both exist, as neither is checked
        // before use. The play call is skipped only when the component does not know the clip
        // name.
        if (ap.Exist(stand))
            ap.Play(stand, 0.1f, 1f);
    }

    /// <summary>
    /// 主人翁的位置编号
    /// </summary>
    /// <returns>The my position.</returns>
    public static int GetMyPos()
    {
        // Step is copied once so every comparison below uses the same value.
        int step = Step;
        // Only the first two branches are ranges: below 30, and 30 to 49. Every later branch needs
        // an exact step, and any step not listed, such as 55, 75, 380 or the 999999 fallback,
        // returns 710019. For example step 45 gives 710006, step 71 gives 710023 and step 72 gives
        // 710019.
        if (step < 30)
            return 710003;
        else if (step < 50)
            return 710006;
        else if (step == 50)
            return 710009;
        else if (step == 60)
            return 710010;
        else if (step == 70)
            return 710010;
        else if (step == 71)
            return 710023;
        else if (step == 80)
            return 710011;
        else if (step == 90)
            return 710011;
        else if (step == 100)
            return 710011;
        else if (step == 110)
            return 710011;
        else if (step == 120)
            return 710015;
        else if (step == 130)
            return 710016;
        else if (step == 140)
            return 710016;
        else if (step == 150)
            return 710017;
        else if (step == 151)
            return 710017;
        else if (step == 160)
            return 710018;
        else if (step == 170)
            return 710018;
        else if (step == 180)
            return 710019;
        else if (step == 190)
            return 710018;
        else if (step == 200)
            return 720001;
        else if (step == 210)
            return 720001;
        else if (step == 220)
            return 720002;
        else if (step == 230)
            return 720003;
        else if (step == 240)
            return 720003;
        else if (step == 250)
            return 720005;
        else if (step == 260)
            return 720006;
        else if (step == 270)
            return 720006;
        else if (step == 280)
            return 720008;
        else if (step == 290)
            return 720009;
        else if (step == 300)
            return 720010;
        else if (step == 310)
            return 720010;
        else if (step == 320)
            return 720012;
        else if (step == 330)
            return 720013;
        else if (step == 340)
            return 720014;
        else if (step == 350)
            return 720014;
        else if (step == 360)
            return 720014;
        else if (step == 370)
            return 720014;
        else
            return 710019;
    }

    public static Vector3 GetMyPosOffset()
    {
        // Only steps 190 and 210 get an offset. Every other step, the fallback included, returns
        // Vector3.zero. Step is re-read for each comparison.
        if (Step == 190)
            return new Vector3(-0.35f, 0.22f, 0);
        else if (Step == 210)
            return new Vector3(0.3f, 0.1f, 0);
        else
            return Vector3.zero;
    }

    /// <summary>
    /// 跟随玩家的编号
    /// </summary>
    public static int GetFollowPos()
    {
        // GetMyPos reads Step itself, and the later branches below read it again.
        int myPos = GetMyPos();
        // The first two cases test the player's position, not the step: 710009 (step 50) maps to
        // 710006 and 710015 (step 120) maps to 710011. Step 190 puts the follower at 710019, one
        // above the player's 710018. Step 210 shares the player's 720001. Otherwise the follower
        // sits one below, e.g. step 100 gives 710011 - 1 = 710010 and a step below 30 gives
        // 710002.
        if (myPos == 710009)
            return 710006;
        else if (myPos == 710015)
            return 710011;
        else if (Step == 190)
            return 710019;
        else if (Step == 210)
            return myPos;
        else
            return myPos - 1;
    }


    public static bool HadEquip()
    {
        int equipCid = 0;
        // Maps style 1 to 5 to an item class ID. The same mapping is repeated in EquipName, so
        // both switches must change together. Any other style leaves the ID at 0.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                equipCid = 44000;
                break;
            case 3:
                equipCid = 44002;
                break;
            case 4:
                equipCid = 44008;
                break;
            case 2:
                equipCid = 44004;
                break;
            case 5:
                equipCid = 44006;
                break;
        }
        // Only carry page 1 of the baggage is scanned.
        foreach (var prop in ME.user.baggage.GetPageCarry(1).Values)
        {
            if (prop.GetClassID() == equipCid)
            {
                // Finding the mapped item returns false, so a true result means no item with that
                // class ID is on the page. An empty page also returns true.
                return false;
            }
        }
        return true;
    }

    public static bool HadEquip3()
    {
        foreach (var prop in ME.user.baggage.GetPageCarry(1).Values)
        {
            // Same scan as HadEquip, but it matches on item name against the three localized
            // strings NewBie_1 to NewBie_3; any one match returns false.
            if (prop.GetName() == L.NewBie_1 || prop.GetName() == L.NewBie_2 || prop.GetName() == L.NewBie_3)
            {
                return false;
            }
        }
        return true;
    }

    public static bool LowLineage()
    {
        // Strictly below 300: exactly 300 returns false.
        return (ME.user.QueryAttrib("lineage_point") < 300);
    }

    public static bool LowFaith()
    {
        // Strictly below 500, read from the same attribute as HadFaith.
        return (ME.user.QueryAttrib("faith") < 500);
    }

    public static string EquipName()
    {
        int equipCid = 0;
        // Same style-to-class mapping as HadEquip; an unknown style looks up class ID 0.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                equipCid = 44000;
                break;
            case 3:
                equipCid = 44002;
                break;
            case 4:
                equipCid = 44008;
                break;
            case 2:
                equipCid = 44004;
                break;
            case 5:
                equipCid = 44006;
                break;
        }
        // Returns the "name" field of that item's basic property data.
        return PropertyM.BasicQuery(equipCid, "name").AsString;
    }



    /// <summary>
    /// 职业系是否已经提升过等级
    /// </summary>
    /// <returns><c>true</c> if had lineage up; otherwise, <c>false</c>.</returns>
    public static bool HadLineageUp()
    {
        // The mapping is keyed by lineage ID. Without a mapping the method reports no lineage
        // raised.
        var lineageNode = LineageM.GetLineage(ME.GetRid());
        if (lineageNode == null)
            return false;
        // Stops at the first lineage above level 2; an empty mapping falls through to false.
        foreach (int lineageId in lineageNode.AsMapping.Keys)
        {
            if (LineageM.GetLineageLevel(ME.GetRid(), lineageId) > 2)//因为2是默认等级
                return true;
        }
        return false;
    }

    public static bool HadFaith()
    {
        // Uses a 1000 threshold on the same attribute LowFaith checks at 500, so a value of 700
        // makes LowFaith false and HadFaith true.
        return (ME.user.QueryAttrib("faith") < 1000);
    }

    /// <summary>
    /// Each talk getter follows one pattern: the user's style picks one of five localized strings,
    /// listed in case order 1, 3, 4, 2, 5, and the out parameter carries a matching sound ID. Here
    /// styles 1 to 5 map to sounds 9 to 13. Any other style gives an empty string and sound 0.
    /// </summary>
    public static string SoliderTalk1(out int soundId)
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 9;
                // The bracketed tag is passed as argument {0}, so the localized text places it
                // through a {0} placeholder, and any literal brace in that text must be doubled
                // for string.Format.
                return string.Format(L.NewBie_4, "[8e8e8e]");
            case 3:
                soundId = 10;
                return string.Format(L.NewBie_5,"[8e8e8e]");
            case 4:
                soundId = 11;
                return string.Format(L.NewBie_6,"[8e8e8e]");
            case 2:
                soundId = 12;
                return string.Format(L.NewBie_7,"[8e8e8e]");
            case 5:
                soundId = 13;
                return string.Format(L.NewBie_8,"[8e8e8e]");
        }
        // C# requires the out parameter to be set on every path, so the fallback assigns 0 before
        // returning the empty string.
        soundId = 0;
        return string.Empty;
    }

    public static string SoliderTalk2(out int soundId)
    {
        // Sounds 15 to 19 for styles 1 to 5, otherwise 0.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 15;
                return string.Format(L.NewBie_9,"[8e8e8e]");
            case 3:
                soundId = 16;
                return string.Format(L.NewBie_10,"[8e8e8e]");
            case 4:
                soundId = 17;
                return string.Format(L.NewBie_11,"[8e8e8e]");
            case 2:
                soundId = 18;
                return string.Format(L.NewBie_12,"[8e8e8e]");
            case 5:
                soundId = 19;
                return string.Format(L.NewBie_13,"[8e8e8e]");
        }
        soundId = 0;
        return string.Empty;
    }

    public static string CureTalk1(out int soundId)
    {
        // Sounds 29 to 33 for styles 1 to 5.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 29;
                return string.Format(L.NewBie_14,"[8e8e8e]");
            case 3:
                soundId = 30;
                return string.Format(L.NewBie_15,"[8e8e8e]");
            case 4:
                soundId = 31;
                return string.Format(L.NewBie_16,"[8e8e8e]");
            case 2:
                soundId = 32;
                return string.Format(L.NewBie_17,"[8e8e8e]");
            case 5:
                soundId = 33;
                return string.Format(L.NewBie_18,"[8e8e8e]");
        }
        soundId = 0;
        return string.Empty;
    }

    public static string CureTalk2(out int soundId)
    {
        // Sounds 35 to 39. The strings are returned without string.Format, so braces in them
        // appear exactly as written.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 35;
                return L.NewBie_19;
            case 3:
                soundId = 36;
                return L.NewBie_20;
            case 4:
                soundId = 37;
                return L.NewBie_21;
            case 2:
                soundId = 38;
                return L.NewBie_22;
            case 5:
                soundId = 39;
                return L.NewBie_23;
        }
        soundId = 0;
        return string.Empty;
    }

    public static string ReputationTalk1()
    {
        // Same switch without a sound ID; strings NewBie_24 to NewBie_28 each receive the tag as
        // {0}.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_24,"[8e8e8e]");
            case 3:
                return string.Format(L.NewBie_25,"[8e8e8e]");
            case 4:
                return string.Format(L.NewBie_26,"[8e8e8e]");
            case 2:
                return string.Format(L.NewBie_27,"[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_28,"[8e8e8e]");
        }
        return string.Empty;
    }

    public static string ReputationTalk2()
    {
        // Returned as stored, unlike ReputationTalk1, which formats its strings.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return L.NewBie_29;
            case 3:
                return L.NewBie_30;
            case 4:
                return L.NewBie_31;
            case 2:
                return L.NewBie_32;
            case 5:
                return L.NewBie_33;
        }
        return string.Empty;
    }

    public static string SkillTalk()
    {
        // Strings NewBie_34 to NewBie_38, each with the same tag argument as the talks above.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_34,"[8e8e8e]");
            case 3:
                return string.Format(L.NewBie_35,"[8e8e8e]");
            case 4:
                return string.Format(L.NewBie_36,"[8e8e8e]");
            case 2:
                return string.Format(L.NewBie_37,"[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_38,"[8e8e8e]");
        }
        return string.Empty;
    }

    public static string LineageTalk()
    {
        // Plain lookup; strings NewBie_39 to NewBie_43 are returned unformatted.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return L.NewBie_39;
            case 3:
                return L.NewBie_40;
            case 4:
                return L.NewBie_41;
            case 2:
                return L.NewBie_42;
            case 5:
                return L.NewBie_43;
        }
        return string.Empty;
    }

    public static string FirstLineage()
    {
        // Passes a different bracketed tag, "[e4751b]", as {0} instead of the one used by most
        // getters.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_44,"[e4751b]");
            case 3:
                return string.Format(L.NewBie_45,"[e4751b]");
            case 4:
                return string.Format(L.NewBie_46,"[e4751b]");
            case 2:
                return string.Format(L.NewBie_47,"[e4751b]");
            case 5:
                return string.Format(L.NewBie_48,"[e4751b]");
        }
        return string.Empty;
    }

    public static string SecondSceneTalk1()
    {
        // Strings NewBie_49 to NewBie_53, each formatted with the common tag.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_49,"[8e8e8e]");
            case 3:
                return string.Format(L.NewBie_50,"[8e8e8e]");
            case 4:
                return string.Format(L.NewBie_51,"[8e8e8e]");
            case 2:
                return string.Format(L.NewBie_52,"[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_53,"[8e8e8e]");
        }
        return string.Empty;
    }

    public static string SecondSceneTalk2()
    {
        // string.Format with no arguments still parses the text: a {0} placeholder in the
        // localized string would throw FormatException, and doubled braces collapse to single
        // ones. The same rule holds for every getter below that formats without an argument.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_54);
            case 3:
                return string.Format(L.NewBie_55);
            case 4:
                return string.Format(L.NewBie_56);
            case 2:
                return string.Format(L.NewBie_57);
            case 5:
                return string.Format(L.NewBie_58);
        }
        return string.Empty;
    }

    public static string MiracleTalk1()
    {
        // Strings NewBie_59 to NewBie_63, formatted without arguments.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_59);
            case 3:
                return string.Format(L.NewBie_60);
            case 4:
                return string.Format(L.NewBie_61);
            case 2:
                return string.Format(L.NewBie_62);
            case 5:
                return string.Format(L.NewBie_63);
        }
        return string.Empty;
    }

    public static string MiracleTalk2()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_64);
            case 3:
                return string.Format(L.NewBie_65);
            case 4:
                return string.Format(L.NewBie_66);
            case 2:
                return string.Format(L.NewBie_67);
            case 5:
                return string.Format(L.NewBie_68);
        }
        return string.Empty;
    }

    public static string BossTalk1()
    {
        // Strings NewBie_69 to NewBie_73; BossTalk2 continues with NewBie_74 to NewBie_78.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_69);
            case 3:
                return string.Format(L.NewBie_70);
            case 4:
                return string.Format(L.NewBie_71);
            case 2:
                return string.Format(L.NewBie_72);
            case 5:
                return string.Format(L.NewBie_73);
        }
        return string.Empty;
    }

    public static string BossTalk2()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_74);
            case 3:
                return string.Format(L.NewBie_75);
            case 4:
                return string.Format(L.NewBie_76);
            case 2:
                return string.Format(L.NewBie_77);
            case 5:
                return string.Format(L.NewBie_78);
        }
        return string.Empty;
    }

    public static string CityTalk1(out int soundId)
    {
        // Sound IDs are not contiguous here: styles 1 and 3 get 51 and 52, while styles 4, 2 and 5
        // get 62, 63 and 64.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 51;
                return string.Format(L.NewBie_79,"[8e8e8e]");
            case 3:
                soundId = 52;
                return string.Format(L.NewBie_80,"[8e8e8e]");
            case 4:
                soundId = 62;
                return string.Format(L.NewBie_81,"[8e8e8e]");
            case 2:
                soundId = 63;
                return string.Format(L.NewBie_82,"[8e8e8e]");
            case 5:
                soundId = 64;
                return string.Format(L.NewBie_83,"[8e8e8e]");
        }
        soundId = 0;
        return string.Empty;
    }

    public static string CityTalk2(out int soundId)
    {
        // Styles 1 and 3 use sounds 54 and 55, styles 4, 2 and 5 use 65, 66 and 67. The strings
        // are formatted without a tag.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 54;
                return string.Format(L.NewBie_84);
            case 3:
                soundId = 55;
                return string.Format(L.NewBie_85);
            case 4:
                soundId = 65;
                return string.Format(L.NewBie_86);
            case 2:
                soundId = 66;
                return string.Format(L.NewBie_87);
            case 5:
                soundId = 67;
                return string.Format(L.NewBie_88);
        }
        soundId = 0;
        return string.Empty;
    }

    public static string CityTalk3(out int soundId)
    {
        // Sounds 58 and 59 for styles 1 and 3, and 68 to 70 for styles 4, 2 and 5.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 58;
                return string.Format(L.NewBie_89,"[8e8e8e]");
            case 3:
                soundId = 59;
                return string.Format(L.NewBie_90,"[8e8e8e]");
            case 4:
                soundId = 68;
                return string.Format(L.NewBie_91,"[8e8e8e]");
            case 2:
                soundId = 69;
                return string.Format(L.NewBie_92,"[8e8e8e]");
            case 5:
                soundId = 70;
                return string.Format(L.NewBie_93, "[8e8e8e]");
        }
        soundId = 0;
        return string.Empty;
    }

    public static string Instance1()
    {
        // Strings NewBie_94 to NewBie_98; Instance2 continues with NewBie_99 to NewBie_103.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_94);
            case 3:
                return string.Format(L.NewBie_95);
            case 4:
                return string.Format(L.NewBie_96);
            case 2:
                return string.Format(L.NewBie_97);
            case 5:
                return string.Format(L.NewBie_98);
        }
        return string.Empty;
    }

    public static string Instance2()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_99);
            case 3:
                return string.Format(L.NewBie_100);
            case 4:
                return string.Format(L.NewBie_101);
            case 2:
                return string.Format(L.NewBie_102);
            case 5:
                return string.Format(L.NewBie_103);
        }
        return string.Empty;
    }

    public static string GetPet1()
    {
        // Strings NewBie_104 to NewBie_108, formatted without arguments.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_104);
            case 3:
                return string.Format(L.NewBie_105);
            case 4:
                return string.Format(L.NewBie_106);
            case 2:
                return string.Format(L.NewBie_107);
            case 5:
                return string.Format(L.NewBie_108);
        }
        return string.Empty;
    }

    public static string GetPet2()
    {
        // Only styles 3 and 2 pass a tag, and they pass different ones. The other three strings
        // are formatted with no argument. The strings here are NewBie_174 to NewBie_178, numbered
        // after those in RefitTalk.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_174);
            case 3:
                return string.Format(L.NewBie_175, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_176);
            case 2:
                return string.Format(L.NewBie_177, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_178);
        }
        return string.Empty;
    }

    public static string GetSoulDialog()
    {
        // Strings NewBie_109 to NewBie_113, formatted without arguments.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_109);
            case 3:
                return string.Format(L.NewBie_110);
            case 4:
                return string.Format(L.NewBie_111);
            case 2:
                return string.Format(L.NewBie_112);
            case 5:
                return string.Format(L.NewBie_113);
        }
        return string.Empty;
    }

    public static string CityTalk4()
    {
        // CityTalk4 to CityTalk14 use consecutive groups of five strings, NewBie_114 to
        // NewBie_168. Of these, CityTalk6, 7, 8 and 10 pass the common tag and the rest pass none.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_114);
            case 3:
                return string.Format(L.NewBie_115);
            case 4:
                return string.Format(L.NewBie_116);
            case 2:
                return string.Format(L.NewBie_117);
            case 5:
                return string.Format(L.NewBie_118);
        }
        return string.Empty;
    }

    public static string CityTalk5()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_119);
            case 3:
                return string.Format(L.NewBie_120);
            case 4:
                return string.Format(L.NewBie_121);
            case 2:
                return string.Format(L.NewBie_122);
            case 5:
                return string.Format(L.NewBie_123);
        }
        return string.Empty;
    }

    public static string CityTalk6()
    {
        // Passes the common tag as {0}, like CityTalk7, CityTalk8 and CityTalk10.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_124,"[8e8e8e]");
            case 3:
                return string.Format(L.NewBie_125,"[8e8e8e]");
            case 4:
                return string.Format(L.NewBie_126,"[8e8e8e]");
            case 2:
                return string.Format(L.NewBie_127,"[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_128,"[8e8e8e]");
        }
        return string.Empty;
    }

    public static string CityTalk7()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_129,"[8e8e8e]");
            case 3:
                return string.Format(L.NewBie_130,"[8e8e8e]");
            case 4:
                return string.Format(L.NewBie_131,"[8e8e8e]");
            case 2:
                return string.Format(L.NewBie_132,"[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_133,"[8e8e8e]");
        }
        return string.Empty;
    }

    public static string CityTalk8()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_134,"[8e8e8e]");
            case 3:
                return string.Format(L.NewBie_135,"[8e8e8e]");
            case 4:
                return string.Format(L.NewBie_136,"[8e8e8e]");
            case 2:
                return string.Format(L.NewBie_137, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_138, "[8e8e8e]");
        }
        return string.Empty;
    }

    public static string CityTalk9()
    {
        // No tag argument, so the placeholder rule noted in SecondSceneTalk2 applies.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_139);
            case 3:
                return string.Format(L.NewBie_140);
            case 4:
                return string.Format(L.NewBie_141);
            case 2:
                return string.Format(L.NewBie_142);
            case 5:
                return string.Format(L.NewBie_143);
        }
        return string.Empty;
    }

    public static string CityTalk10()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_144,"[8e8e8e]");
            case 3:
                return string.Format(L.NewBie_145,"[8e8e8e]");
            case 4:
                return string.Format(L.NewBie_146,"[8e8e8e]");
            case 2:
                return string.Format(L.NewBie_147,"[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_148,"[8e8e8e]");
        }
        return string.Empty;
    }

    public static string CityTalk11()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_149);
            case 3:
                return string.Format(L.NewBie_150);
            case 4:
                return string.Format(L.NewBie_151);
            case 2:
                return string.Format(L.NewBie_152);
            case 5:
                return string.Format(L.NewBie_153);
        }
        return string.Empty;
    }

    public static string CityTalk12()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_154);
            case 3:
                return string.Format(L.NewBie_155);
            case 4:
                return string.Format(L.NewBie_156);
            case 2:
                return string.Format(L.NewBie_157);
            case 5:
                return string.Format(L.NewBie_158);
        }
        return string.Empty;
    }

    public static string CityTalk13()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_159);
            case 3:
                return string.Format(L.NewBie_160);
            case 4:
                return string.Format(L.NewBie_161);
            case 2:
                return string.Format(L.NewBie_162);
            case 5:
                return string.Format(L.NewBie_163);
        }
        return string.Empty;
    }



    public static string CityTalk14()
    {
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_164);
            case 3:
                return string.Format(L.NewBie_165);
            case 4:
                return string.Format(L.NewBie_166);
            case 2:
                return string.Format(L.NewBie_167);
            case 5:
                return string.Format(L.NewBie_168);
        }
        return string.Empty;
    }

    public static string RefitTalk()
    {
        // Strings NewBie_169 to NewBie_173; the next group in the numbering is used by GetPet2.
        switch (ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_169);
            case 3:
                return string.Format(L.NewBie_170);
            case 4:
                return string.Format(L.NewBie_171);
            case 2:
                return string.Format(L.NewBie_172);
            case 5:
                return string.Format(L.NewBie_173);
        }
        return string.Empty;
    }

    /// <summary>
    /// 记录新手玩家的关键操作
    /// </summary>
    /// <param name="op">关键操作</param>
    /// <param name="extraInfo">对应的信息</param>
    public static void RecordNewbieOp(string op, string extraInfo)
    {
        // Records only while InNewbie holds; past step 2000 or without task data the call does
        // nothing.
        if (InNewbie)
        {
            // Any exception from sending the command is logged and not rethrown, so a recording
            // failure does not interrupt the caller.
            try
            {
                Logic.Operation.CmdRecordNewbieOperStep.Go(Step.ToString(), op, extraInfo);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// 记录新手玩家在菜单中选择了什么项目
    /// </summary>
    public static void RecordNewbieMenuSelect(string op, LPCValue selectItem)
    {
        // Recording also needs a step above 380, so the accepted range is 381 to 2000.
        if (InNewbie && Step > 380)
        {
            try
            {
                string extraInfo = string.Empty;
                // Without a "content" entry on the current menu, extraInfo stays empty and only
                // the selection text is added.
                if (MenuM.CurrMenu.AsMapping.ContainsKey("content"))
                {
                    extraInfo = MenuM.CurrMenu.AsMapping["content"].AsString;
                    // Longer content is cut to its first 10 characters plus "...": "Choose your
                    // path" (16 characters) becomes "Choose you...". Content of 10 characters or
                    // fewer is kept whole.
                    if (extraInfo.Length > 10)
                        extraInfo = extraInfo.Substring(0, 10) + "...";
                }
                // The name wins over the type when both keys are present. The text is appended
                // with no separator, giving e.g. "Choose you...selected=Fight". An item with
                // neither key adds nothing.
                if (selectItem.AsMapping.ContainsKey("name"))
                {
                    extraInfo = extraInfo + "selected=" + selectItem.AsMapping["name"].AsString;
                }
                else if (selectItem.AsMapping.ContainsKey("type"))
                {
                    extraInfo = extraInfo + "selected_type=" + selectItem.AsMapping["type"].AsString;
                }
                // Sends the same step, operation and extra-info triple as RecordNewbieOp, with
                // Step converted to its decimal string.
                Logic.Operation.CmdRecordNewbieOperStep.Go(Step.ToString(), op, extraInfo);
            }
            catch (System.Exception e)
            {
                // Exceptions raised while reading the current menu or the selected item end up
                // here and are only logged.
                Debug.LogException(e);
            }
        }
    }
}
