/*
 * Holds one notification row's selection flag and record on top of UserInfo, and takes the row out
 * of raycasts while the list is dragged so a scroll gesture does not tap it.
 */
using Facebook.Unity;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;

public class NotificationInfo : UserInfo
{
    #region Properties

    /// <summary>
    /// Set by the row's click handler and read by Accept.
    /// </summary>
    public bool isSelected;
    public FbNotificationInfoKeeper notificationInfo;

    #endregion

    #region Methods

    private void Update()
    {
        if (Scrolling.IsDragged != false)
        {
            gameObject.layer = 2; // Ignore raycast
        }
        else
        {
            gameObject.layer = 0; // Default
        }
    }

    #endregion
}
