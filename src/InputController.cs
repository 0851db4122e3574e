/*
 * Turns mouse or touch drags on board cells into swap requests and keeps the current pick
 * available for selective boosts. While the button is held, it raycasts to grab a cell, makes the
 * symbol follow the pointer along one axis, and starts GameManager.SwapSymbols once the drag goes
 * far enough. After starting a swap, it ignores input until the button is released. On release,
 * two taps in a row on neighbouring cells, remembered in selectedPrevious, can also start a swap.
 * While GameManager waits for a boost target, the picked cell is kept so that GetSelectedCell can
 * return it.
 */
using UnityEngine;

#pragma warning disable 618
public class InputController : MonoBehaviour
{
    #region Timer

    /// <summary>
    /// Symbol picked by the previous tap. It is cleared by GetSelectedCell, by a tap swap, by a
    /// too-distant pick, and when a locked symbol is grabbed.
    /// </summary>
    public Symbol selectedPrevious;
    /// <summary>
    /// Set once a swap starts, so one press starts only one swap. It is cleared at the end of
    /// Update whenever the button is up.
    /// </summary>
    private bool waitForMouseUp;

    #endregion

    /// <summary>
    /// Sets the swap distance limit as a factor of the symbol size, compared against the squared
    /// distance. With a symbol size of 1 and the default of 0.25, a swap starts once the symbol
    /// moves more than 0.5 units from its resting place.
    /// </summary>
    [Range(0.1f, 0.35f)]
    public float swapDistance = .25f;

    #region Private variables

    private Vector3 startOffset;
    private RaycastHit hit;
    private Transform selectedCell;

    #endregion

    private void Update()
    {
        if (Input.GetKey(KeyCode.Mouse0))
        {
            if (GameManager.Instance.locked == false)
            {
                if (waitForMouseUp)
                {
                    return;
                }
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.tag == "Cell" && selectedCell == null)
                    {
                        selectedCell = hit.transform;

                        // Keeps the grabbed point under the pointer, so the symbol does not jump
                        // to centre itself on the cursor.
                        startOffset = hit.transform.position - new Vector3(hit.point.x, hit.point.y, 1f);

                        selectedCell.GetComponent<Symbol>().isSelected = true;
                    }
                    if (selectedCell != null)
                    {
                        var sym = selectedCell.GetComponent<Symbol>();
                        // Symbols with any lock level cannot be dragged. The pick is dropped at
                        // once.
                        if (sym.lockLevel > 0)
                        {
                            selectedCell = null;
                            selectedPrevious = null;
                            return;
                        }
                        #region in game animation

                        Vector3 tmpMousePosition = new Vector3(hit.point.x, hit.point.y, 0);
                        selectedCell.transform.position = startOffset + tmpMousePosition;
                        sym.ClampPosition();

                        #endregion

                        // Vector from the symbol's current position back to its resting position,
                        // shifted one unit on z.
                        Vector3 dist = sym.targetPosition - Vector3.forward - selectedCell.transform.position;
                        Vector2 symPos = new Vector2(sym.matrixPositionX, sym.matrixPositionY);

                        #region restricting diagonal movement

                        // Once the symbol moves past a small squared distance (symbol size ×
                        // 0.005, about 0.07 units for a size of 1), it is pinned to the dominant
                        // axis, so diagonal drags slide along a row or a column.
                        if (dist.sqrMagnitude > GameManager.Instance.symbolVectorSize * 0.005f)
                        {
                            if (Mathf.Abs(dist.x) > Mathf.Abs(dist.y))
                            {
                                selectedCell.transform.position = new Vector3(selectedCell.transform.position.x, sym.targetPosition.y, selectedCell.transform.position.z);
                            }
                            else
                            {
                                selectedCell.transform.position = new Vector3(sym.targetPosition.x, selectedCell.transform.position.y, selectedCell.transform.position.z);
                            }
                        }

                        #endregion

                        if (dist.sqrMagnitude > GameManager.Instance.symbolVectorSize * swapDistance)
                        {
                            Vector2 swapDirection = Vector2.zero;

                            // On x the sign is flipped, because dist points back toward the
                            // resting position. On y the sign of dist is used as it is.
                            if (Mathf.Abs(dist.x) > Mathf.Abs(dist.y))
                            {
                                swapDirection = Vector3.right * (dist.x > 0 ? -1 : 1);
                            }
                            else
                            {
                                swapDirection = Vector3.up * (dist.y > 0 ? 1 : -1);
                            }

                            StartCoroutine(GameManager.Instance.SwapSymbols(symPos, swapDirection, sym.id));
                            sym.isSelected = false;

                            selectedCell = null;
                            waitForMouseUp = true;
                        }

                    }
                }
            }
        }
        else
        {
            // Runs on release. It can turn a second tap into a swap with the previous tap, unless
            // a boost is waiting for a cell.
            if (selectedCell != null && !GameManager.Instance.isWaitingForCellToSelect)
            {
                selectedCell.GetComponent<Symbol>().isSelected = false;
                if (selectedPrevious != null && !GameManager.Instance.isWaitingForCellToSelect)
                {
                    Vector3 dist = selectedCell.GetComponent<Symbol>().targetPosition - selectedPrevious.targetPosition;
                    // Taps two or more cells apart on either axis are not neighbours. The pair is
                    // dropped, so a size of 1 with taps 2 apart does nothing.
                    if (Mathf.Abs(dist.x) >= GameManager.Instance.symbolVectorSize * 2f || Mathf.Abs(dist.y) >= GameManager.Instance.symbolVectorSize * 2f)
                    {
                        selectedPrevious = null;
                        if (!GameManager.Instance.isWaitingForCellToSelect)
                        {
                            selectedCell = null;
                        }
                        return;
                    }
                    if (dist.sqrMagnitude > GameManager.Instance.symbolVectorSize * swapDistance)
                    {
                        Vector2 swapDirection = Vector2.zero;

                        if (Mathf.Abs(dist.x) > Mathf.Abs(dist.y))
                        {
                            swapDirection = Vector3.right * (dist.x > 0 ? -1 : 1);
                        }
                        else
                        {
                            swapDirection = Vector3.up * (dist.y > 0 ? 1 : -1);
                        }

                        Vector2 symPos = new Vector2(selectedCell.GetComponent<Symbol>().matrixPositionX, selectedCell.GetComponent<Symbol>().matrixPositionY);
                        StartCoroutine(GameManager.Instance.SwapSymbols(symPos, swapDirection, selectedCell.GetComponent<Symbol>().id));
                        waitForMouseUp = true;
                        selectedPrevious = null;
                        if (!GameManager.Instance.isWaitingForCellToSelect)
                        {
                            selectedCell = null;
                        }
                        return;
                    }
                }
                // The first tap of a possible pair is remembered here for the next release.
                if (selectedPrevious == null)
                {
                    selectedPrevious = selectedCell.GetComponent<Symbol>();
                }
            }
            // A pick made while a boost waits is kept, so that WaitForCell can read it.
            if (!GameManager.Instance.isWaitingForCellToSelect)
            {
                selectedCell = null;
            }
        }

        if (!Input.GetKey(KeyCode.Mouse0))
        {
            waitForMouseUp = false;
        }
    }

    /// <summary>
    /// Reading the pick also forgets the previous tap, so a cell chosen for a boost does not later
    /// pair into a tap swap.
    /// </summary>
    public Transform GetSelectedCell()
    {
        selectedPrevious = null;
        return selectedCell;
    }
}
#pragma warning restore 618
