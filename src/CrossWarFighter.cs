/*
 * Shows the active fighter's portrait, name and level. A click writes the fighter's name, level
 * and arena score into the fight info panel and turns chat refreshing off.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class CrossWarFighter : MonoBehaviour {
    private UITexture icon;
    private UILabel fighterName;
    private UILabel level;
    private LPCValue data;

    /// <summary>
    /// CrossWarFightTeam adds this component at runtime, and Awake then runs at once on an active
    /// object, so the child lookups are done before SetFighter is called.
    /// </summary>
    void Awake() {
        icon = U3DUtil.FindChild(gameObject, "Icon").GetComponent<UITexture>();
        fighterName = U3DUtil.FindChild(gameObject, "Name").GetComponent<UILabel>();
        level = U3DUtil.FindChild(gameObject, "Level").GetComponent<UILabel>();
    }

    public void SetFighter(LPCValue data) {
        this.data = data;
        fighterName.text = data.AsMapping["name"].AsString;
        level.text = data.AsMapping["level"].AsInt.ToString();

        // The style-based big icon is the default. portrait_id replaces it when it is an int
        // greater than 0 or a string other than "0", so a value of 0 keeps the style icon.
        int style = data.AsMapping["style"].AsInt;
        string url = TextureLoader.GetPlayerBigIcon(style);
        if (data.AsMapping["portrait_id"].IsInt && data.AsMapping["portrait_id"].AsInt > 0) {
            url = TextureLoader.GetPlayerPortraitIcon(data.AsMapping["portrait_id"].AsInt);
        } else if (data.AsMapping["portrait_id"].IsString && data.AsMapping["portrait_id"].AsString != "0") {
            url = TextureLoader.GetPlayerPortraitIcon(data.AsMapping["portrait_id"].AsString);
        }
        ResourceCtr.DownLoad(url, delegate(Object ob) {
            // The download finishes later; a destroyed Unity component compares equal to null, so
            // a late callback does nothing.
            if (this == null) return;
            icon.mainTexture = ob as Texture;
        });
    }

    void OnClick() {
        List<string> msg = new List<string>();
        msg.Add("[ffc75a]" + data.AsMapping["name"].AsString);
        msg.Add("[d9d9d9]" + string.Format(L.CrossWarFightTeam_2, data.AsMapping["level"].AsInt));
        msg.Add("[d9d9d9]" + string.Format(L.CrossWarFightTeam_3, data.AsMapping["arena_score"].AsInt));

        CrossWarFight.singleton.infoPanel.UpdateText(msg);
        // Turning isChat off keeps these details on screen until the chat button is pressed again.
        CrossWar.singleton.isChat = false;
    }
}
