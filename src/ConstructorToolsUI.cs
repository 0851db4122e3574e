/*
 * Lays out the level constructor's toolbar buttons and bottom palette in rectangles sized as
 * fractions of the screen, and wires each button's click handler. Start builds the stone palette
 * by spawning symbols, turning each into a ConstructorCell and registering it with
 * ConstructorFieldManager, then draws once. Draw runs again through Init on each orientation
 * change, and whenever the bottom bar flips isAddStone between the stone palette and the
 * field-settings palette. Update checks the field manager's matrix view each frame to show or hide
 * Save and to flip the switch button.
 */
using System;
using MagicAcademy.Assets.Content.Scripts.System;
using UnityEngine;

public class ConstructorToolsUI : MonoBehaviour
{
    public SpriteWidgetController buttonAddStone;

    public SpriteWidgetController buttonClose;

    public SpriteWidgetController buttonFieldSettings;

    public SpriteWidgetController buttonLevelSetup;

    public SpriteWidgetController buttonSave;

    public SpriteWidgetController buttonSendMap;

    public SpriteWidgetController buttonSetDefault;

    public SpriteRenderer field;

    public SpriteRenderer[] fieldSettings;

    public SpriteRenderer[] stoneSettings;

    public SpriteWidgetController switchMatrixButton;

    /// <summary>
    /// True shows the stone palette at the bottom, false shows the field-settings palette; the
    /// bottom bar and the level setup button both flip it.
    /// </summary>
    private bool isAddStone = true;

    /// <summary>
    /// Set to the full screen size on every Draw, so every rect follows the current resolution.
    /// </summary>
    private Rect generalRect;

    [SerializeField]
    private LevelSetup levelSetup;

    /// <summary>
    /// Buttons are placed at this depth and palette sprites one unit lower, at depth - 1.
    /// </summary>
    public float depth = 9f;

    protected void Awake()
    {
        // Redraws the layout on every orientation change through Init.
        OrientationController.OnChangeOrientationEvent += Init;
    }

    protected void Start()
    {
        // Holds one slot per regular stone plus two trailing slots, for the symbol spawned with -3
        // and for the bomb. With spawnSymbolLength 6 the length is 8: indices 0 to 5 hold stones,
        // 6 the -3 symbol and 7 the bomb. This replaces any array set in the inspector.
        stoneSettings = new SpriteRenderer[ConstructorSpawnManager.Instance.spawnSymbolLength + 2];
        for (int i = 0; i < ConstructorSpawnManager.Instance.spawnSymbolLength; i++)
        {
            // Spawn ids start at 1, so slot i holds symbol i + 1.
            Symbol symbol = ConstructorSpawnManager.Instance.Spawn(i + 1);
            ConstructorCell constructorCell = symbol.gameObject.AddComponent<ConstructorCell>();
            constructorCell.cellType = ConstructorCell.CellType.replace;
            constructorCell.id = symbol.id;
            // The target position starts at the spawn position; Draw later moves the sprite and
            // sets it again.
            symbol.targetPosition = symbol.transform.position;
            stoneSettings[i] = constructorCell.GetComponent<SpriteRenderer>();
            ConstructorFieldManager.Instance.AddUIButton(stoneSettings[i].GetComponent<ConstructorCell>());
        }
        Symbol symbol2 = ConstructorSpawnManager.Instance.Spawn(-3);
        ConstructorCell constructorCell2 = symbol2.gameObject.AddComponent<ConstructorCell>();
        constructorCell2.cellType = ConstructorCell.CellType.replace;
        constructorCell2.id = symbol2.id;
        symbol2.targetPosition = symbol2.transform.position;
        stoneSettings[stoneSettings.Length - 2] = constructorCell2.GetComponent<SpriteRenderer>();
        ConstructorFieldManager.Instance.AddUIButton(stoneSettings[stoneSettings.Length - 2].GetComponent<ConstructorCell>());
        symbol2 = ConstructorSpawnManager.Instance.SpawnBombSymbol();
        constructorCell2 = symbol2.gameObject.AddComponent<ConstructorCell>();
        // The bomb cell uses the bombCell type and the fixed id -5 instead of the spawned symbol's
        // id.
        constructorCell2.cellType = ConstructorCell.CellType.bombCell;
        constructorCell2.id = -5;
        symbol2.targetPosition = symbol2.transform.position;
        stoneSettings[stoneSettings.Length - 1] = constructorCell2.GetComponent<SpriteRenderer>();
        ConstructorFieldManager.Instance.AddUIButton(stoneSettings[stoneSettings.Length - 1].GetComponent<ConstructorCell>());
        // The loop runs to the field manager's buttons length, not to fieldSettings.Length.
        // fieldSettings needs at least that many entries, each with a ConstructorCell.
        for (int j = 0; j < ConstructorFieldManager.Instance.buttons.Length; j++)
        {
            constructorCell2 = fieldSettings[j].gameObject.GetComponent<ConstructorCell>();
            ConstructorFieldManager.Instance.bottomMenuButtonsList.Add(constructorCell2);
        }
        Init();
    }

    public void Init()
    {
        Draw(OrientationController.currentOrientation);
    }

    protected void Draw(OrientationController.Orientations orientation)
    {
        generalRect = new Rect(0f, 0f, Screen.width, Screen.height);
        if (orientation == OrientationController.Orientations.portrait)
        {
            if (!levelSetup.gameObject.activeInHierarchy)
            {
                levelSetup.Hide();
            }
            Rect rect = new Rect(generalRect.xMin + generalRect.width * 0.388f, generalRect.yMin + generalRect.height * 0.815f, generalRect.height * 0.06f, generalRect.height * 0.056f);
            // Each button is set up again on every Draw, with its own four sprites, a fresh rect
            // and a new click handler.
            buttonLevelSetup.AllowOverrideData();
            buttonLevelSetup.InitButton(buttonLevelSetup.inactive, buttonLevelSetup.hover, buttonLevelSetup.locked, buttonLevelSetup.active, rect, depth, delegate
            {
                // This handler does not redraw, so the palette switches only on the next Draw.
                isAddStone = !isAddStone;
                levelSetup.Show();
            });
            // On a 1080-pixel-wide screen x is 0 - 0.66 * 1080 = -712.8, to the left of the screen
            // origin. The size is 14% by 6% of the screen height.
            Rect geometryRect = new Rect(generalRect.xMin - generalRect.width * 0.33f * 2f, generalRect.yMin + generalRect.height * 0.024f, generalRect.height * 0.14f, generalRect.height * 0.06f);
            buttonSendMap.AllowOverrideData();
            buttonSendMap.InitButton(buttonSendMap.inactive, buttonSendMap.hover, buttonSendMap.locked, buttonSendMap.active, geometryRect, depth, delegate
            {
                // Sends the location and map name as the subject and the constructor level string
                // as the body. It runs as a coroutine on this component, so Unity stops it if this
                // object is deactivated.
                StartCoroutine(Email.Instance.Send(GameInfoKeeper.LocationName + ", number: " + GameInfoKeeper.MapName, ConstructorFieldManager.Instance.getConstructorLevelString()));
            });
            // On a 1080 by 1920 screen this gives x = 1080 - 140.4 = 939.6, y = 46.08 and a
            // 105.6-pixel square.
            Rect geometryRect2 = new Rect(generalRect.xMax - generalRect.width * 0.13f, generalRect.yMin + generalRect.height * 0.024f, generalRect.height * 0.055f, generalRect.height * 0.055f);
            buttonClose.AllowOverrideData();
            buttonClose.InitButton(buttonClose.inactive, buttonClose.hover, buttonClose.locked, buttonClose.active, geometryRect2, depth, delegate
            {
                Debug.Log(string.Format("[{0}][Draw]LoadScene(GameInfoKeeper.LastLocationName)", GetType().Name));
                ApplicationContainer.Instance.SceneManager.LoadScene(GameInfoKeeper.lastLocationName);
            });
            Rect geometryRect3 = new Rect(generalRect.xMin + generalRect.width * 0.09f, generalRect.yMin + generalRect.height * 0.024f, generalRect.height * 0.14f * 2f, generalRect.height * 0.14f);
            buttonSave.AllowOverrideData();
            buttonSave.InitButton(buttonSave.inactive, buttonSave.hover, buttonSave.locked, buttonSave.active, geometryRect3, depth, delegate
            {
                // Level setup edits are applied before the level string is built and saved. The
                // target check runs after saving, so a count above 4 is still saved and only
                // brings up a message.
                levelSetup.ApplyChanges();
                ConstructorIO.SaveMapData(ConstructorFieldManager.Instance.getConstructorLevelString(), GameInfoKeeper.LocationName, GameInfoKeeper.MapName);
                if (levelSetup.CheckTargets() > 4)
                {
                    levelSetup.ShowFailTargetsMessage();
                }
            });
            Rect geometryRect4 = new Rect(generalRect.xMin + generalRect.width * 0.6f, generalRect.yMin + generalRect.height * 0.024f, generalRect.height * 0.14f, generalRect.height * 0.06f);
            buttonSetDefault.AllowOverrideData();
            buttonSetDefault.InitButton(buttonSetDefault.inactive, buttonSetDefault.hover, buttonSetDefault.locked, buttonSetDefault.active, geometryRect4, depth, delegate
            {
                ConstructorFieldManager.Instance.SetDefaultField();
                levelSetup.SetZeroTargets();
            });
            Rect geometryRect5 = new Rect(generalRect.xMin + generalRect.width * 0.6f, generalRect.yMin + generalRect.height * 0.125f, generalRect.height * 0.065f, generalRect.height * 0.065f);
            switchMatrixButton.AllowOverrideData();
            switchMatrixButton.InitButton(switchMatrixButton.inactive, switchMatrixButton.hover, switchMatrixButton.locked, switchMatrixButton.active, geometryRect5, depth, delegate
            {
                ConstructorFieldManager.Instance.SwitchMatrixes();
            });
            // The active palette gets real rects. The inactive one collapses to default(Rect),
            // which has zero size.
            if (isAddStone)
            {
                buttonFieldSettings.AllowOverrideData();
                buttonFieldSettings.InitButton(buttonFieldSettings.inactive, buttonFieldSettings.hover, buttonFieldSettings.locked, buttonFieldSettings.active, default(Rect), depth, delegate
                {
                    Debug.Log("5.0");
                });
                for (int i = 0; i < fieldSettings.Length; i++)
                {
                    SpriteToRect.Convert(default(Rect), depth - 1f, fieldSettings[i]);
                }
                // The bottom bar spans the full width and 18.5% of the height. On a
                // 1920-pixel-high screen it is 355.2 pixels tall and starts at y = 1564.8.
                float num = generalRect.height * 0.185f;
                Rect rect2 = new Rect(generalRect.xMin, generalRect.yMax - num, generalRect.width, num);
                buttonAddStone.AllowOverrideData();
                buttonAddStone.InitButton(buttonAddStone.inactive, buttonAddStone.hover, buttonAddStone.locked, buttonAddStone.active, rect2, depth, delegate
                {
                    // The redraw uses the orientation captured by this Draw call. It sets this
                    // same button up again with the other mode's handler.
                    isAddStone = !isAddStone;
                    Draw(orientation);
                    levelSetup.Hide();
                });
                for (int j = 0; j < stoneSettings.Length; j++)
                {
                    // Stone slot j starts at 4.4% of the width plus j times 12%. On a
                    // 1080-pixel-wide screen j = 0 gives 47.52 and j = 1 gives 177.12.
                    float num2 = generalRect.xMin + generalRect.width * 0.044f + (float)j * generalRect.width * 0.12f;
                    Rect rect3 = new Rect(num2, generalRect.yMax - generalRect.height * 0.08f, generalRect.height * 0.055f, generalRect.height * 0.055f);
                    SpriteToRect.Convert(rect3, depth - 1f, stoneSettings[j]);
                    // The Symbol and the ConstructorCell both take the position the sprite now
                    // has.
                    stoneSettings[j].GetComponent<Symbol>().targetPosition = stoneSettings[j].transform.position;
                    stoneSettings[j].GetComponent<ConstructorCell>().targetPosition = stoneSettings[j].transform.position;
                }
            }
            else
            {
                buttonAddStone.AllowOverrideData();
                // In field mode the stone toggle is collapsed, and its handler only logs.
                buttonAddStone.InitButton(buttonAddStone.inactive, buttonAddStone.hover, buttonAddStone.locked, buttonAddStone.active, default(Rect), depth, delegate
                {
                    Debug.Log("6.0");
                });
                for (int k = 0; k < stoneSettings.Length; k++)
                {
                    SpriteToRect.Convert(default(Rect), depth - 1f, stoneSettings[k]);
                }
                float num3 = generalRect.height * 0.185f;
                Rect rect4 = new Rect(generalRect.xMin, generalRect.yMax - num3, generalRect.width, num3);
                buttonFieldSettings.AllowOverrideData();
                buttonFieldSettings.InitButton(buttonFieldSettings.inactive, buttonFieldSettings.hover, buttonFieldSettings.locked, buttonFieldSettings.active, rect4, depth, delegate
                {
                    isAddStone = !isAddStone;
                    Draw(orientation);
                    levelSetup.Hide();
                });
                for (int l = 0; l < fieldSettings.Length; l++)
                {
                    // Field slot l starts at 2% of the width plus l times 9.5%, with squares 5.2%
                    // of the screen height.
                    float num4 = generalRect.width * 0.02f + (float)l * generalRect.width * 0.095f;
                    Rect rect5 = new Rect(num4, generalRect.yMax - generalRect.height * 0.08f, generalRect.height * 0.052f, generalRect.height * 0.052f);
                    SpriteToRect.Convert(rect5, depth - 1f, fieldSettings[l]);
                    // This runs on every Draw in field mode, so each redraw passes the same cells
                    // to AddUIButton again.
                    ConstructorFieldManager.Instance.AddUIButton(fieldSettings[l].GetComponent<ConstructorCell>());
                }
            }
        }
    }

    private void Update()
    {
        // Checked every frame, so the Save button and the arrow follow matrix switches made from
        // any source.
        if (ConstructorFieldManager.Instance.matrixViewState == ConstructorFieldManager.MatrixViewState.additionalMatrix)
        {
            buttonSave.gameObject.SetActive(false);
            if (switchMatrixButton.transform.localScale.y > 0f)
            {
                // Negating the y scale flips the button vertically. The sign checks flip it only
                // when the state changes, so each matrix view keeps one direction.
                switchMatrixButton.transform.localScale = new Vector3(switchMatrixButton.transform.localScale.x, 0f - switchMatrixButton.transform.localScale.y, switchMatrixButton.transform.localScale.z);
            }
        }
        else
        {
            buttonSave.gameObject.SetActive(true);
            if (switchMatrixButton.transform.localScale.y < 0f)
            {
                switchMatrixButton.transform.localScale = new Vector3(switchMatrixButton.transform.localScale.x, 0f - switchMatrixButton.transform.localScale.y, switchMatrixButton.transform.localScale.z);
            }
        }
        // The J key switches matrices, like switchMatrixButton does.
        if (Input.GetKeyDown(KeyCode.J))
        {
            ConstructorFieldManager.Instance.SwitchMatrixes();
        }
    }
}
