/*
 * Builds scripted dialogue entries and shows them through the game's menu system. CreateMenu packs
 * text, tip, icon, speaker name and an optional sound into an LPC mapping. Play shows the entries
 * one at a time through ShowMenu and waits for the player to close each dialog before showing the
 * next. IsPlaying stays true until the last one closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

// 类似于新手开始时的一串对话
public class NewbieStart_Menu : MonoBehaviour {

    /// <summary>
    /// Loaded on the first CreateMenu call and shared by all later calls. It maps icon ids from the
    /// resource table to replacement ids.
    /// </summary>
    static Dictionary<int, int> iconMap = null;

    public bool IsPlaying { get; set; }

    void Awake() {
        IsPlaying = false;
    }

    public void Play(params LPCValue[] menus) {
        Coroutine.DispatchService(
            _Play(menus),
            gameObject,
            () => {
                IsPlaying = false;
            }
        );
    }

    // content的内容是角色讲的话，tip是按钮下面的提示，icon是显示的icon，name是角色名字
    public static LPCValue CreateMenu(string content, string tip, int icon, string name, int soundId) {
        if (iconMap == null) {
            iconMap = new Dictionary<int, int>();
            string[] lines = FileUtil2.ReadResourceLines("etc/game/newbie_icon");
            foreach(var line in lines) {
                if(line.StartsWith("#")) continue;
                // Lines starting with # are skipped. Every other line needs two
                // whitespace-separated integers, so a blank line, a non-number or a repeated first
                // value throws here.
                string[] s = line.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                iconMap.Add(int.Parse(s[0]), int.Parse(s[1]));
            }
        }

        if (iconMap.ContainsKey(icon))
            icon = iconMap[icon];

        LPCValue para = LPCValueFactory.CreateMapping();
        // With content "Hi" and an empty tip, the text is Hi, a newline, the [8e8e8e]-tagged empty
        // tip, another newline, and then a close item labeled by L.NewbieStart_Menu_1.
        para.AsMapping["content"] = LPCValueFactory.Create(
            content
            + string.Format("\n{0}{1}[-]\n", "[8e8e8e]", tip)
            + string.Format("<ITEM type=\"close\">{0}</ITEM>", L.NewbieStart_Menu_1)
        );
        para.AsMapping["data"] = LPCValueFactory.CreateMapping();
        para.AsMapping["data"].AsMapping["extend"] = LPCValueFactory.Create("npc_talk");

        if (soundId > 0) {
            IRow row = GameConfig_newbie_talk_sound.instance.FindByKey("sound_id", soundId);
            if(row != null) {
                float speed = row.Query<int>("content_speed") * 1f;
                // Speed is attached only when it is strictly between 0 and 10000.
                if (speed > 0 && speed < 10000)
                    para.AsMapping["speed"] = LPCValueFactory.Create(speed);

                string sound = row.Query<string>("sound_name");
                if (!string.IsNullOrEmpty(sound)) {
                    para.AsMapping["sound"] = LPCValueFactory.Create(sound);
                }
            }
        }

        // An icon of zero or below, checked after remapping, gets no icon entry. The player's
        // domain address is sent as target_address instead.
        if (icon > 0) {
            para.AsMapping["data"].AsMapping["icon"] = LPCValueFactory.Create(icon);
        }
        else {
            para.AsMapping["data"].AsMapping["target_address"] = LPCValueFactory.Create(Logic.ME.user.domain.GetDomainAddress());
        }
        para.AsMapping["data"].AsMapping["name"] = LPCValueFactory.Create(name);

        return para;
    }

    public static void ShowMenu(LPCValue para) {
        // The entry is written both as current_menu and as a one-entry current_menu_list before
        // MenuM.Parse reads them.
        ME.dbase.Set("current_menu", para);

        LPCValue list = LPCValueFactory.CreateArray();
        list.AsArray.Add(para);
        ME.dbase.Set("current_menu_list", list);
        MenuM.Parse();

        MenuFactory.ShowMenu();

    }

    private IEnumerator _Play(params LPCValue[] menus) {
        IsPlaying = true;
        try {
            foreach (LPCValue para in menus) {
                ShowMenu(para);

                NewbieModelPanel.ShowModel();

                yield return new WaitForMSeconds(100f * 10f);

                NewbieModelPanel.ShowModel(false);

                // The model panel shows only during the first 1000 of each entry; after that, this
                // waits until the dialog is closed.
                while (MenuFactory.dialog != null) {
                    yield return null;
                }
            }
        } finally { IsPlaying = false; }
    }

}
