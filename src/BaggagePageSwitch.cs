/*
 * Start hooks the buttons on the Left and Right children to Turn, with page - 1 and page + 1.
 */
using Logic;
using UnityEngine;

// 背包的翻页: 子物体 Left、Right 两个箭头改变页, 并重画背包
public class BaggagePageSwitch : MonoBehaviour
{
    const int PAGE_SIZE = 12;

    public int page;

    public BaggageContainerUI container;

    void Start()
    {
        transform.Find("Left").GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            Turn(page - 1);
        };
        transform.Find("Right").GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            Turn(page + 1);
        };
    }

    private void Turn(int to)
    {
        // The page count rounds up: 25 slots give (25 + 11) / 12 = 3 pages, numbered 0 to 2. A
        // turn outside that range is ignored and nothing is redrawn.
        int pages = (ME.user.baggage.GetPageSize(1) + PAGE_SIZE - 1) / PAGE_SIZE;
        if (to < 0 || to >= pages)
            return;
        page = to;
        container.Redraw();
    }
}
