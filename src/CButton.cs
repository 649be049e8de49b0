/*
 * OnClick passes this GameObject to ClickHandler only while the component is enabled and has
 * subscribers.
 */
using UnityEngine;

// 可点击的按钮: NGUI 送来 OnClick
public class CButton : MonoBehaviour
{
    public delegate void ClickDelegate(GameObject sender);

    public event ClickDelegate ClickHandler;

    void OnClick()
    {
        if (enabled && ClickHandler != null)
            ClickHandler(gameObject);
    }
}
