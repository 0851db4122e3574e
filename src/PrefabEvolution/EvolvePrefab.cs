/*
 * In a player build, Awake sets the inherited Links and Modifications to null; in the editor it
 * leaves them as they are. Two context-menu commands hide or show internal objects by passing true
 * or false to SetHideInternalObjects.
 */
using UnityEngine;

namespace PrefabEvolution
{
    /// <summary>
    /// Evolves prefab updater.
    /// </summary>
    [AddComponentMenu("")]
    public class EvolvePrefab : PEPrefabScript
    {
        void Awake()
        {
            if (Application.isEditor)
            {
                return;
            }

            Links = null;
            Modifications = null;
        }

        [ContextMenu("HideInternals")]
        private void HideInternals()
        {
            SetHideInternalObjects(true);
        }

        [ContextMenu("ShowInternals")]
        private void ShowInternals()
        {
            SetHideInternalObjects(false);
        }
    }
}
