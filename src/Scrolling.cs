/*
 * Drags a list vertically with the first touch or the left mouse button and tells the list's
 * controller which labels to show. Each frame scroll reads the pointer and marks a press start;
 * while held it raycasts, and when the hit object is tagged scrollable the element follows the hit
 * point's y. The static IsDragged flag records whether the current press counts as a drag.
 */
using UnityEngine;

public class Scrolling : MonoBehaviour
{
    public enum scrollElement
    {
        empty,
        lifeRequest,
        LeaderBoard,
        Notifications,
        spells
    }

    /// <summary>
    /// Static, so any code can read it; reset to false on each press and on release.
    /// </summary>
    public static bool IsDragged = false;

    public scrollElement currentElement = scrollElement.empty;

    public Transform scrollingElement;
    private Vector2 previousMousePostion;
    private Vector2 deltaMousePostion;
    private Vector3 startOffset = Vector3.zero;
    RaycastHit hit;
    // Update is called once per frame
    void Update()
    {
        scroll();
    }

    public void scroll()
    {
        Vector2 currentMousePosition;

        if (Input.touchSupported && Input.touchCount > 0)
        {
            currentMousePosition = Input.touches[0].position;
        }
        else
        {
            currentMousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (Input.touchSupported && Input.touchCount > 0 ? Input.touches[0].phase == TouchPhase.Began : Input.GetKeyDown(KeyCode.Mouse0))
        {
            IsDragged = false;
            previousMousePostion = currentMousePosition;
        }

        if (Input.touchSupported && Input.touchCount > 0 ? Input.touches[0].phase == TouchPhase.Moved : Input.GetKey(KeyCode.Mouse0))
        {
            Ray ray = Camera.main.ScreenPointToRay(currentMousePosition);
            deltaMousePostion = currentMousePosition - previousMousePostion;
            // previousMousePostion is set only on press, so this squared distance from the press
            // point is compared to 5% of the shorter screen side unsquared: on 1080 by 1920 the
            // limit is 54, about 7.3 pixels.
            if (deltaMousePostion.sqrMagnitude > (Screen.width > Screen.height ? Screen.height * 0.05f : Screen.width * 0.05f))
            {
                IsDragged = true;
            }
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.tag == "scrollable")
                {
                    Vector3 offsetDelta = new Vector3(0, hit.point.y, 0);
                    // A zero startOffset means no anchor yet; the first hit sets it so the element
                    // keeps its place relative to the pointer, and later hits move it by the
                    // change in hit y.
                    if (startOffset == Vector3.zero)
                    {
                        startOffset = scrollingElement.transform.position - new Vector3(0, hit.point.y, 0);
                    }

                    scrollingElement.transform.position = startOffset + offsetDelta;
                    IsDragged = true;
                    switch (currentElement)
                    {
                        case scrollElement.lifeRequest:
                            scrollingElement.transform.GetComponent<LifeRequesController>().SwitchText(hit.transform.position.y + hit.collider.bounds.center.y, hit.transform.position.y - hit.collider.bounds.max.y * 0.95f);
                            break;
                        case scrollElement.LeaderBoard:
                            scrollingElement.transform.GetComponent<LeadersBoardController>().SwitchText(hit.transform.position.y + hit.collider.bounds.center.y, hit.transform.position.y - hit.collider.bounds.max.y * 0.58f);
                            break;
                        case scrollElement.Notifications:
                            scrollingElement.transform.GetComponent<NotificationController>().SwitchText(hit.collider.bounds.min.y, hit.collider.bounds.max.y);
                            break;
                        case scrollElement.spells:
                            break;
                    }
                  
                }
            }
        }
        else
        {
            // Releasing, or a touch in any phase but Moved, clears the anchor so the next drag
            // starts from wherever the element is.
            startOffset = Vector3.zero;
            IsDragged = false;
        }

        
    }
}
