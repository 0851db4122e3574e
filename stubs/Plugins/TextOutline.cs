// Stand-in for the TextOutline script: keeps the outline colour; nothing is drawn, so Refresh has no copies to rebuild.
using UnityEngine;

public class TextOutline : MonoBehaviour
{
    public Color outlineColor;

    public void Refresh() { }
}
