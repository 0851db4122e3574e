/*
 * Handles slots in a boost library where a Draggable cell carrying a BoostInfo is dropped onto an
 * Empty cell. An Empty cell tracks hover while the left button is held. TryDropBoost copies the
 * boost and records the dropped cell in previousCell. LateUpdate then keeps that cell one unit
 * lower on z than the slot, while Draggable cells ease toward targetPosition.
 */
using UnityEngine;
using Crystal;
using DG;


public class BoostLibraryCell : MonoBehaviour {

    public BoostInfo boost;

    public BoostLibraryCell.CellType cellType;
    public bool isHover;

    public BoostLibraryCell previousCell;

    public Vector3 targetPosition;
    public float speed = 10f;



    void FixedUpdate()
    {
        if (cellType == CellType.Draggable)
        {
            // Moves a fixed fraction of the remaining gap per physics step: with speed 10 and a
            // 0.02 s step, 20% of the gap closes each time.
            transform.position = Vector3.Lerp(transform.position, targetPosition, speed*Time.fixedDeltaTime);
        }
    }

    void LateUpdate()
    {
        if (previousCell!=null)
        {
            previousCell.transform.position = transform.position - Vector3.forward;
        }
    }

    void OnMouseOver()
    {
        if (cellType == CellType.Empty)
        {
            if (Input.GetKey(KeyCode.Mouse0))
            {
                isHover = true;
            }
            else
            {
                isHover = false;
            }
        }
    }

    void OnMouseExit()
    {
        isHover = false;
    }

    public void TryDropBoost(BoostLibraryCell cell)
    {
        if (cell == previousCell) return;

        if (isHover)
        {
            if (previousCell != null)
            {
                // The replaced cell goes back to its parent's origin. Its target is reset there so
                // FixedUpdate doesn't pull it away again, and its collider is re-enabled.
                previousCell.transform.localPosition = Vector3.zero;
                previousCell.targetPosition = previousCell.transform.position;
                previousCell.GetComponent<BoxCollider>().enabled = true;
            }
            cell.targetPosition = transform.position - Vector3.forward;
            

            boost = cell.boost;

            previousCell = cell;


            cell.GetComponent<BoxCollider>().enabled = false;
            isHover = false;
        }
    }

    public void DropBoostForced(BoostLibraryCell cell)
    {
        // Clearing previousCell first means the old occupant is neither returned nor re-enabled.
        // Forcing isHover lets TryDropBoost accept the drop without any mouse input.
        previousCell = null;
        boost = null;
        isHover = true;
        TryDropBoost(cell);
        isHover = false;
    }

    #region Types & Constructors

    public enum CellType
    {
        none,
        Draggable,
        Empty
    }

    #endregion
}
