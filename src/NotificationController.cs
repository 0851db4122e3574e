/*
 * Builds a scrollable list of Facebook notification rows on a sprite board, lets the player select
 * one row, and acts on it. InitBoard destroys any existing rows and starts the Init coroutine,
 * which waits on FbHolder's readiness flags, copies its notification list and calls Draw. Draw
 * lays out up to 20 rows through DrawCurrent and records the list's vertical extent. SwitchText
 * clamps the board's vertical position and hides rows outside a given y band. Accept sends a life
 * back, or adds one, for the selected row, and RemoveSelected then rebuilds the whole list from
 * FbHolder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;


public class NotificationController : MonoBehaviour
{
    #region Properties

    /// <summary>
    /// Screen-space area the rows are laid out in; every row rect in Draw is a fraction of its
    /// width and height.
    /// </summary>
    public Rect boardRect;
    /// <summary>
    /// Row instances in the order they were drawn, so index i matches noificationsList[i];
    /// RemoveSelected and Accept rely on that match.
    /// </summary>
    public List<Transform> currentPrefubList = new List<Transform>();
    /// <summary>
    /// Vertical distance between the first and last row backgrounds, used as the upper scroll limit
    /// above startPosition.
    /// </summary>
    private float ListHeight;
    /// <summary>
    /// Copy of FbHolder's notification records, replaced by each Init run.
    /// </summary>
    public List<FbNotificationInfoKeeper> noificationsList = new List<FbNotificationInfoKeeper>();
    private SpriteMask mask;
    public Transform notificationPrefab;
    /// <summary>
    /// World y of the board when Draw finished, used as the lower scroll limit in
    /// ClampListPosition.
    /// </summary>
    private float startPosition;

    #endregion

    #region Methods

    private void OnEnabled()
    {
        this.startPosition = this.transform.position.y;
    }

    private void Awake()
    {
        // Needs a parent with a SpriteMask; Draw calls update on it after the rows exist.
        this.mask = this.transform.parent.GetComponent<SpriteMask>();
    }


    /* Init board */

    public void InitBoard(Rect _notificationAreaRect)
    {
        // Old rows are destroyed before the new board rect is stored, so repeated calls do not
        // stack rows; Init may still wait several frames before the new rows appear.
        foreach (Transform item in currentPrefubList)
        {
            Destroy(item.gameObject);
        }

        currentPrefubList.Clear();
        this.boardRect = _notificationAreaRect;
        this.StartCoroutine(Init());
    }

    private IEnumerator Init()
    {

        // Each wait yields one frame at a time; if the user is not logged in, the coroutine stops
        // here and the board stays empty.
        while (FbHolder.Instance == null)
        {
            yield return null;
        }
        if (FbHolder.Instance.isLogined == false)
        {
            yield break;
        }


        // Gift requests are checked only after FbHolder reports its remove step ready, and the
        // list is read only after the notifications ready flag is set.
        while (FbHolder.Instance.getRemoveReadyState() == false)
        {
            yield return null;
        }

        FbHolder.Instance.CheckForGiftrequests();


        while (FbHolder.Instance.getNotificationsReadyState() == false)
        {
            yield return null;
        }
        this.noificationsList = FbHolder.Instance.getNotificationList();

        Draw();
    }

    private void Draw()
    {
        // At most 20 rows are drawn; any further notifications are left out.
        var count = Mathf.Clamp( noificationsList.Count, 0, 20 );

        for (var i = 0; i < count; i++)
        {

            // Rows start 14% of the board height below its top and repeat every 21%, each 19.5%
            // tall, leaving 1.5% gaps; with a board 1000 high at yMin 0, row 0 spans 140 to 335
            // and row 1 spans 350 to 545. Width is 90% with a 5% margin on each side.
            var top = this.boardRect.yMin + this.boardRect.height * 0.14f + this.boardRect.height * 0.21f * i;

            var rect = new Rect(this.boardRect.xMin + this.boardRect.width * 0.05f,
                                top,
                                this.boardRect.width * 0.9f,
                                this.boardRect.height * 0.195f);
            DrawCurrent(rect, i);
        }

        this.mask.update();

        // Each row label gets its TextMesh font's own material so the text renders with that font.
        for (var i = 0; i < currentPrefubList.Count; i++)
        {
            currentPrefubList[i].transform
                                .FindChild("bg/Notification")
                                .transform.FindChild("label")
                                .GetComponent<Renderer>()
                                .material = currentPrefubList[i].transform
                                                                .FindChild("bg/Notification")
                                                                .transform.FindChild("label")
                                                                .GetComponent<TextMesh>()
                                                                .font.material;
        }

        // Start position and list height are taken after all rows are in place, because
        // ClampListPosition uses both as scroll limits.
        this.startPosition = transform.position.y;

        if (this.currentPrefubList.Count > 0)
        {
            this.ListHeight =
                currentPrefubList[currentPrefubList.Count - 1].transform.FindChild("bg").position.y - currentPrefubList[0].transform.FindChild("bg").position.y;
        }
        else
        {
            this.ListHeight = 0;
        }
    }

    /// <summary>
    /// Instantiates one row under the board, fits its background, checkbox and icon into the given
    /// rect, attaches a NotificationInfo holding a copy of the record at _index, wires selection,
    /// sets the label text by notification type, and appends the row to currentPrefubList.
    /// </summary>
    private void DrawCurrent(Rect _notificationAreaRect, int _index)
    {
        if (this.noificationsList.Count < _index)
        {
            return;
        }

        var go = Instantiate(this.notificationPrefab, Vector3.zero, Quaternion.identity) as Transform;
        go.parent = this.transform;

        var background = go.transform.FindChild("bg");
        SpriteToRect.Convert(_notificationAreaRect, 4, background);

        var checkbox = go.transform.FindChild("chackbox");
        // Checkbox: a square 20% of the row height, 3% in from the left and 35% down; for a row
        // 400 wide and 100 high at (0, 0), that is a 20 by 20 box at (12, 35).
        SpriteToRect.Convert(new Rect(_notificationAreaRect.xMin + _notificationAreaRect.width * 0.03f,
                                          _notificationAreaRect.yMin + _notificationAreaRect.height * 0.35f,
                                          _notificationAreaRect.height * 0.2f,
                                          _notificationAreaRect.height * 0.2f),
                                 3,
                                 checkbox);

        var icon = go.transform.FindChild("icon");
        // Icon: a square half the row height, its right edge 0.2 row heights in from the row's
        // right edge.
        SpriteToRect.Convert(new Rect(_notificationAreaRect.xMax - _notificationAreaRect.height * 0.7f,
                                          _notificationAreaRect.yMin + _notificationAreaRect.height * 0.2f,
                                          _notificationAreaRect.height * 0.5f,
                                          _notificationAreaRect.height * 0.5f),
                                 2.9f,
                                 icon);

        var script = go.transform.FindChild("bg/Notification").gameObject.AddComponent<NotificationInfo>();
        // The new record carries only the id and type; Accept and RemoveSelected read these back
        // from the row.
        script.notificationInfo = new FbNotificationInfoKeeper();

        script.notificationInfo.notificationId = this.noificationsList[_index].notificationId;
        script.notificationInfo.currentType = this.noificationsList[_index].currentType;

        script.id = this.noificationsList[_index].userId;
        script.firstName = this.noificationsList[_index].userName;
        script.enabled = true;
        // The avatar x works out to a quarter of the row width measured from 0, and its size is
        // 70% of the row height.
        var avatarRect = new Rect(_notificationAreaRect.width / 2 - _notificationAreaRect.width * 0.25f,
                                      _notificationAreaRect.yMin + _notificationAreaRect.height * 0.1f,
                                      _notificationAreaRect.height * 0.7f,
                                      _notificationAreaRect.height * 0.7f);
        script.buttonRect = avatarRect;
        script.delph = 2.8f;

        // The first child stays at zero scale until this picture callback restores it, resets the
        // label material and moves the row content into place.
        script.getPicture(() =>
        {
            script.transform.GetChild(0).localScale = Vector3.one;


            Transform t = script.transform.FindChild("label");
            t.GetComponent<Renderer>().material = t.GetComponent<TextMesh>().font.material;

            script.transform.localPosition = new Vector3(-6, 0.3f, -0.1f);
        });

        script.button = script.transform.GetComponent<SpriteButton>();
        script.AllowOverrideData();
        script.transform.GetChild(0).localScale = Vector3.zero;
        // UnSelectAll runs before the toggle, so at most one row is selected at a time and every
        // other checkbox shows its empty sprite.
        script.SetEvent(() =>
            {
                this.UnSelectAll();
                script.isSelected = !script.isSelected;

                if (script.isSelected == true)
                {
                    checkbox.transform.GetComponent<SpriteRenderer>().sprite =
                        checkbox.transform.GetComponent<IconController>().IconList[1];
                }
                else
                {
                    checkbox.transform.GetComponent<SpriteRenderer>().sprite =
                        checkbox.transform.GetComponent<IconController>().IconList[0];
                }
            }
            );


        // Only askFor and send types set a label; other types keep the prefab's text.
        if (script.notificationInfo.currentType == FbNotificationInfoKeeper.NotificationType.askFor)
        {
            go.transform.FindChild("bg/Notification").transform.FindChild("label").GetComponent<TextMesh>().text =
                LanguageManager.clientLanguage.NotificationAskFor + "\n" + script.firstName + " " +
                LanguageManager.clientLanguage.NotificationAskForAfter;
        }

        if (script.notificationInfo.currentType == FbNotificationInfoKeeper.NotificationType.send)
        {
            go.transform.FindChild("bg/Notification").transform.FindChild("label").GetComponent<TextMesh>().text =
                string.Empty + script.firstName + " \n" +
                LanguageManager.clientLanguage.NotificationSend;
        }


        this.currentPrefubList.Add(go);
    }


    /// <summary>
    /// Clamps the scroll first, then hides the children of each row's bg when its Notification y is
    /// at or beyond either bound; a row exactly on _yMin or _yMax is hidden.
    /// </summary>
    public void SwitchText(float _yMin, float _yMax)
    {
        ClampListPosition();

        for (var i = 0; i < currentPrefubList.Count; i++)
        {
            var go = currentPrefubList[i].transform.FindChild("bg/Notification");


            if (go.position.y <= _yMin || go.position.y >= _yMax)
            {
                // go.parent is the row's bg, so the Notification object itself is among the
                // children switched.
                SetActiveToClilds(go.parent, false);
            }
            else
            {
                SetActiveToClilds(go.parent, true);
            }
        }
    }


    public void SetActiveToClilds(Transform sender, bool isActive)
    {
        for (var i = 0; i < sender.childCount; i++)
        {
            sender.GetChild(i).gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Keeps the board y between startPosition and startPosition + ListHeight and resets x to 0;
    /// startPosition 2 and ListHeight 5 clamp y to 2 through 7. With no rows the position is left
    /// alone.
    /// </summary>
    public void ClampListPosition()
    {
        if (this.currentPrefubList.Count > 0)
        {
            this.ListHeight =
                Mathf.Abs(currentPrefubList[currentPrefubList.Count - 1].transform.FindChild("bg").position.y - currentPrefubList[0].transform.FindChild("bg").position.y);
            this.transform.position = new Vector3(0, Mathf.Clamp(this.transform.position.y, this.startPosition, (this.ListHeight + this.startPosition)), this.transform.position.z);
        }
    }
    /// <summary>
    /// Destroys every row, but only the row at selectedNotificationIndex has its notification
    /// removed from FbHolder, with the id read before Destroy. The list is then cleared and Init
    /// reruns, waiting for FbHolder's remove step before rebuilding.
    /// </summary>
    public void RemoveSelected(int selectedNotificationIndex)
    {
        for (var i = 0; i < currentPrefubList.Count; i++)
        {
            if (i == selectedNotificationIndex)
            {
                var cachedNotificationID =
                    currentPrefubList[i].transform.FindChild("bg/Notification").transform.GetComponent<NotificationInfo>().notificationInfo.notificationId;
                Destroy(currentPrefubList[i].gameObject);
                FbHolder.Instance.removeNotificationByID(cachedNotificationID);
            }
            else
            {
                Destroy(currentPrefubList[i].gameObject);
            }
        }

        this.currentPrefubList.Clear();
        this.StartCoroutine(Init());
    }


    public void UnSelectAll()
    {
        for (var i = 0; i < currentPrefubList.Count; i++)
        {
            currentPrefubList[i].transform.FindChild("bg/Notification").transform.GetComponent<NotificationInfo>().isSelected =
                false;
            currentPrefubList[i].transform.FindChild("chackbox").transform.GetComponent<SpriteRenderer>().sprite =
                currentPrefubList[i].transform.FindChild("chackbox").transform.GetComponent<IconController>().empty;
        }
        
    }

    /// <summary>
    /// Without publish permission this only starts the publish login and returns; nothing is
    /// accepted until Accept is called again.
    /// </summary>
    public void Accept()
    {
        if (FbHolder.Instance.IsHavePublishActions() == false)
        {
            FbHolder.FBLoginPublish();
            return;
        }

        for (var i = 0; i < currentPrefubList.Count; i++)
        {
            var isSelected =
                currentPrefubList[i].transform.FindChild("bg/Notification").transform.GetComponent<NotificationInfo>().isSelected;
            var notificationType =
                currentPrefubList[i].transform.FindChild("bg/Notification").transform.GetComponent<NotificationInfo>().notificationInfo.currentType;
            var notesUserID =
                currentPrefubList[i].transform.FindChild("bg/Notification").transform.GetComponent<NotificationInfo>().id;
            if (isSelected == true)
            {
                // An ask is answered by sending a life to the asking user's id, and a received
                // life just increments PlayerInfoIO.lives. Both then rebuild through
                // RemoveSelected, which empties currentPrefubList and so ends this loop.
                if (notificationType == FbNotificationInfoKeeper.NotificationType.askFor)
                {
                    FbHolder.Instance.SendLife(LanguageManager.clientLanguage.SendLifeMessage,
                                                "YOUR_OG_OBJECT_ID",
                                                string.Empty + notesUserID,
                                                "Life",
                                                LanguageManager.clientLanguage.SendLifeTitle);
                    this.RemoveSelected(i);
                }

                if (notificationType == FbNotificationInfoKeeper.NotificationType.send)
                {
                    PlayerInfoIO.lives++;
                    this.RemoveSelected(i);
                }
            }
        }
    }

    #endregion
}
