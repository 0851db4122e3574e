/*
 * Starts a social sign-in when the object starts; the result is only logged.
 */
using UnityEngine;

public class GPGSControllerComponent : MonoBehaviour  {

    void Start()
    {
        SocialService.Login();
    }

	public static void OpenTestAcv () {

	}
}
