// Stand-in for NGUI's widgets: only the members this project reads and sets. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text;
}

public class UIPanel : MonoBehaviour { }
