// Stand-in for the NGUI widgets this project calls (global namespace), written for this project.
// NGUI itself is not rebuilt: nothing is drawn; the host reads the values.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha { get; set; } = 1;
    public Color color { get; set; } = Color.white;
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = "";
}

public class UIPanel : MonoBehaviour
{
    public float alpha { get; set; } = 1;
}

public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);

    /// <summary>
    /// Called by the host for a click: true on press, false on release.
    /// </summary>
    public BoolDelegate onPress;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}
