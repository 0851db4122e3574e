/*
 * Starts loading through the BundleHolder on the same GameObject at Start.
 */
using UnityEngine;

public class ContructorLoader : MonoBehaviour {

    void Start()
    {
        BundleHolder bh = GetComponent<BundleHolder>();
        bh.LoadDll();
    }
}
