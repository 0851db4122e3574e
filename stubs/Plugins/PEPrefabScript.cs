// Stand-in for PrefabEvolution's PEPrefabScript: nested-prefab data only the editor uses, so there is nothing to link or hide here.
using UnityEngine;

namespace PrefabEvolution
{
    public class PEPrefabScript : MonoBehaviour
    {
        public object Links;
        public object Modifications;

        public void SetHideInternalObjects(bool hide) { }
    }
}
