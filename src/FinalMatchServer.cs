/*
 * Bracket entry for one server: setting it fills the display name and refreshes the watch and bet
 * markers, and clicking it makes it the single selected entry through a static reference.
 */
using UnityEngine;
using Logic;

// 对阵图上的服务器: 名字, 选中、观战、竞猜与落败的标记
public class FinalMatchServer : MonoBehaviour
{
    public static FinalMatchServer selectedItem;

    public string serverName;

    public void SetServer(string serverName)
    {
        this.serverName = serverName;
        U3DUtil.FindChild(gameObject, "Name").GetComponent<UILabel>().text = CrossWarM.GetServerName(serverName);
        SetLookOn();
        SetGameble();
    }

    public void SetSelected(bool selected)
    {
        Mark("Selected", selected);
    }

    public void SetLookOn()
    {
        Mark("LookOn", ME.user.Query<string>("cross_look_on") == serverName);
    }

    public void SetGameble()
    {
        Mark("Gameble", CrossWarM.GetBetOn() == serverName);
    }

    // index: 服务器在赛程中的下标
    public void SetLose(int index)
    {
        // Example: 8 servers and 1 round played leave 4, so the index is checked against the first
        // round's winners.
        Mark("Lose", !CrossWarM.GetFinalServer(CrossWarM.GetFinalRestNum()).Contains(index));
    }

    private void Mark(string name, bool show)
    {
        U3DUtil.FindChild(gameObject, name).SetActive(show);
    }

    void OnClick()
    {
        if (selectedItem != null)
            selectedItem.SetSelected(false);
        selectedItem = this;
        SetSelected(true);
        CrossWarFinalMatch.singleton.EnableButtons();
    }
}
