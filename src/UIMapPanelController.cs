/*
 * Marks map locations up to the loaded-level index as available and loads a chosen one. InitPanel
 * has to run before LoadLevel, because LoadLevel reads the activeObjects array that InitPanel
 * rebuilds.
 */
using UnityEngine;
using MagicAcademy.Assets.Content.Scripts.System;

public class UIMapPanelController : MonoBehaviour
{

    public UIMapObjectController[] mapObjects;
    
    public bool[] activeObjects;

    public void InitPanel()
    {
        activeObjects = new bool[mapObjects.Length];

        for (int i = 0; i < mapObjects.Length; i++)
        {
            // mapObjects[i] stands for location i + 1. For example, with a loaded-level index of
            // 3, entries 0 to 2 are active and the rest are faded.
            if (i + 1 <= ApplicationContainer.Instance.GetIndexOfLoadedLevel())
            {
                mapObjects[i].SetActive(true);
                activeObjects[i] = true;
            }
            else
            {
                mapObjects[i].SetActive(false);
                activeObjects[i] = false;
            }
        }
    }

    /// <summary>
    /// index is 1-based, like the location numbers, so index 0 or any index above mapObjects.Length
    /// throws. A locked location is ignored silently, and the current location is not reloaded.
    /// </summary>
    public void LoadLevel(int index)
    {
        if (activeObjects[index - 1])
        {
            if (index != ApplicationContainer.Instance.CurrentLocation)
            {
                ApplicationContainer.Instance.LoadLocation(index);
            }
            else
            {
                Debug.Log(string.Format("[{0}][LoadLevel]You're already in this location", GetType().Name));
            }
        }
    }
}
