// Stand-in for the SpriteMask plug-in script: keeps the objects it masks and its pivot; nothing is drawn, so update has no stencil to apply.
using System.Collections.Generic;
using UnityEngine;

public class SpriteMask : MonoBehaviour
{
    public List<Transform> maskedObjects = new List<Transform>();
    public Vector2 pivot;

    public void update() { }
}
