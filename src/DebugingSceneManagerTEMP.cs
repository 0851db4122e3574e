/*
 * While the W key is held, each frame starts a new coroutine that loads "GameScene" through the
 * container's scene manager with a preloader.
 */
using UnityEngine;

using MagicAcademy.Assets.Content.Scripts.System;

public class DebugingSceneManagerTEMP : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
    {
		if(Input.GetKey(KeyCode.W))
        {
            StartCoroutine(ApplicationContainer.Instance.SceneManager.LoadSceneWithPreloader("GameScene"));
        }
	}
}
