/*
 * Builds a scrollable two-column grid of Facebook user rows for asking lives. InitBoard stores the
 * board rectangle and list kind and starts Init, which waits for FbHolder, copies its lists, picks
 * one into selectedList and calls Draw. Draw replaces the old rows with up to 20 new ones made by
 * DrawCurrent and records the start position and span used for clamping. During a drag,
 * ClampListPosition and SwitchText keep the list in that span and show only labels inside the
 * visible band.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;
public class LifeRequesController : MonoBehaviour
{

    public enum FacebookUserLists
    {
        none,
        Friends,
        InvitableFriends,
        LeaderBoardList,
        SelfUser
    }

    private FacebookUserLists currentList = FacebookUserLists.none;
    public Rect boardRect;
    
    public Transform lifeRequestPrefab;
    public List<Transform> currentPrefubList = new List<Transform>();

    public List<FbUserInfoKeeper> friends = new List<FbUserInfoKeeper>();
    public List<FbUserInfoKeeper> invitable = new List<FbUserInfoKeeper>();
    public List<FbUserInfoKeeper> leaderboard = new List<FbUserInfoKeeper>();
    public List<FbUserInfoKeeper> selectedList = new List<FbUserInfoKeeper>();
    public UserInfo userProfile;
    /// <summary>
    /// Fetched from the parent in Awake, so this object must sit under a parent with a SpriteMask
    /// before Draw calls mask.update().
    /// </summary>
    SpriteMask mask = null;
    float startPosition;
    float ListHeight;
    void OnEnabled()
    {
        startPosition = transform.position.y;
    }
    void Awake()
    {
        mask = transform.parent.GetComponent<SpriteMask>();
    }
    
    /// <summary>
    /// Draw reads boardRect for every row position, so it is stored before the coroutine starts.
    /// </summary>
    public void InitBoard(Rect _boardRect, FacebookUserLists listName)
    {
        currentList = listName;
        boardRect = _boardRect;
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        // Polls once per frame until the FbHolder singleton exists; if the user is not logged in
        // the board stays empty and Draw never runs.
        while (FbHolder.Instance == null)
        {
            yield return null;
        }
        if (!FbHolder.Instance.isLogined)
        {
            yield break;            
        }
        FbHolder.Instance.InitFriendsList(256);
        // Both ready flags must be true before the lists are read; each loop yields a frame while
        // its flag is false.
        while (!FbHolder.Instance.getRemoveReadyState())
        {
            yield return null;
        }
        while (!FbHolder.Instance.getReadyState())
        {
            yield return null;
        }
        // These assignments share FbHolder's list objects rather than copying them, and
        // selectedList below becomes the same object as one of them.
        friends = FbHolder.Instance.getFriendList();
        invitable = FbHolder.Instance.getInvitableFriendList();
        leaderboard = FbHolder.Instance.getLeaderboardList();
        userProfile = FbHolder.Instance.getUserProfileData();

        switch (currentList)
        {
            case FacebookUserLists.Friends:
                selectedList = friends;
                break;
            case FacebookUserLists.InvitableFriends:
                selectedList = invitable;
                break;
            case FacebookUserLists.LeaderBoardList:
                selectedList = leaderboard;
                break;
            // The profile becomes a one-entry list so Draw and DrawCurrent can treat it like any
            // other list.
            case FacebookUserLists.SelfUser:
				Debug.Log("userprof ");
                FbUserInfoKeeper _user = new FbUserInfoKeeper();
                _user.id = userProfile.id;
                _user.firstName = userProfile.firstName;
                _user.lastName = userProfile.lastName;
                _user.scores = userProfile.scores;
                _user.avatarURL = userProfile.avatarURL;
                selectedList.Clear();
                selectedList.Add(_user);
                break;
        }
        
        Draw();
    }

    void Draw()
    {
        // The rows of an earlier draw go first, so two loads that overlap leave one list.
        for (int i = 0; i < currentPrefubList.Count; i++)
        {
            Destroy(currentPrefubList[i].gameObject);
        }
        currentPrefubList.Clear();
        // At most 20 rows are built, giving up to 10 lines of two.
        int viewsCount = Mathf.Clamp(selectedList.Count, 0, 20);
        for (int i = 0; i < viewsCount; i++)
        {
            // Even indices go in the left column at 5% of the board width, odd ones in the right
            // at 53%, and each pair shares a line. With a board 100 high and yMin 0, i = 2 and i =
            // 3 both get y = 14 + 9.5 * 2 = 33; lines step by 19 while a row is 19.5 high.
            if (i % 2 == 0)
            {
                float pref = boardRect.yMin + boardRect.height * 0.14f + boardRect.height * 0.095f * i;
                Rect _userBgRect = new Rect(boardRect.xMin + boardRect.width * 0.05f, pref, boardRect.width * 0.45f, boardRect.height * 0.195f);
                DrawCurrent(_userBgRect, i);
            }
            else
            {
                float pref = boardRect.yMin + boardRect.height * 0.14f + boardRect.height * 0.095f * (i-1);
                Rect _userBgRect = new Rect(boardRect.xMin + boardRect.width * 0.53f, pref, boardRect.width * 0.45f, boardRect.height * 0.195f);
                DrawCurrent(_userBgRect, i);
            }
        }
        mask.update();
        // After the mask update each label renderer takes its TextMesh font's material; the
        // callbacks in DrawCurrent repeat this.
        for (int i = 0; i < currentPrefubList.Count; i++)
        {
            currentPrefubList[i].transform.FindChild("Notification").transform.FindChild("label").GetComponent<Renderer>().material = currentPrefubList[i].transform.FindChild("Notification").transform.FindChild("label").GetComponent<TextMesh>().font.material;
        }
        // With one row ListHeight is 0, so ClampListPosition holds the list fixed at
        // startPosition.
        startPosition = transform.position.y;
        if (currentPrefubList.Count > 0)
        {
            ListHeight = currentPrefubList[currentPrefubList.Count - 1].transform.FindChild("bg").position.y - currentPrefubList[0].transform.FindChild("bg").position.y;
        }
        else
        {
            ListHeight = 0;
        }
    }
    void DrawCurrent(Rect _userBgRect, int _index)
    {
        if (selectedList.Count < _index)
        {
            return;
        }
        Transform currentUserPrefab = Instantiate(lifeRequestPrefab, Vector3.zero, Quaternion.identity) as Transform;
        currentUserPrefab.parent = transform;
        Transform currentUserBg = currentUserPrefab.transform.FindChild("bg");
        SpriteToRect.Convert(_userBgRect, -3, currentUserBg);


        // The background sits at depth -3 and the icon at -4 near its right end: a row 50 high and
        // 200 wide from x 0 gets an icon at x 165, 27.5 wide and 25 high.
        Transform currentUserIcon = currentUserPrefab.transform.FindChild("icon");
        SpriteToRect.Convert(new Rect(_userBgRect.xMax - _userBgRect.height * 0.7f, _userBgRect.yMin + _userBgRect.height * 0.2f, _userBgRect.height * 0.55f, _userBgRect.height * 0.5f), -4, currentUserIcon);
        Rect currentUserButtonRect = new Rect(_userBgRect.xMin + _userBgRect.width * 0.05f, _userBgRect.yMin + _userBgRect.height * 0.1f, _userBgRect.height * 0.7f, _userBgRect.height * 0.7f);

        // The UserInfo added to the Notification child carries this entry's data; its transform is
        // scaled to zero here and again below, while the callbacks only set the label's scale back
        // to one.
        UserInfo currentUser = currentUserPrefab.transform.FindChild("Notification").gameObject.AddComponent<UserInfo>();
        currentUser.enabled = true;
        currentUser.id = selectedList[_index].id;
        currentUser.firstName = selectedList[_index].firstName;
        currentUser.lastName = selectedList[_index].lastName;
        currentUser.scores = selectedList[_index].scores;
        currentUser.avatarURL = selectedList[_index].avatarURL;
        currentUser.transform.localScale = Vector3.zero;
        // The delegate captures this call's currentUserPrefab, so each row's callback updates its
        // own label even after later rows are made.
        currentUser.getPicture(delegate() {
            currentUserPrefab.transform.FindChild("Notification").transform.FindChild("label").GetComponent<Renderer>().material = currentUserPrefab.transform.FindChild("Notification").transform.FindChild("label").GetComponent<TextMesh>().font.material;
            currentUserPrefab.transform.FindChild("Notification").transform.FindChild("label").localScale = Vector3.one;
        });
        
        currentUser.button = currentUser.transform.GetComponent<SpriteButton>();
        currentUser.AllowOverrideData();
        // Pressing the row asks the user with this row's id for a life, using the localized
        // message and title.
        currentUser.SetEvent(delegate () {
            FbHolder.Instance.AskForLife(LanguageManager.clientLanguage.AskLifeMessage, "YOUR_OG_OBJECT_ID", currentUser.id, LanguageManager.clientLanguage.AskLifeTitle, LanguageManager.clientLanguage.AskLifeTitle);
            currentUserPrefab.transform.FindChild("Notification").transform.FindChild("label").GetComponent<Renderer>().material = currentUserPrefab.transform.FindChild("Notification").transform.FindChild("label").GetComponent<TextMesh>().font.material;
            currentUserPrefab.transform.FindChild("Notification").transform.FindChild("label").localScale = Vector3.one;
        });

        currentUser.transform.localScale = Vector3.zero;
        currentUser.buttonRect = currentUserButtonRect;
        string _name = selectedList[_index].firstName;
        // The name is cut at its first space: Remove(k) shortens it to k characters, which ends
        // the loop, so "Mary Ann" shows as "Mary".
        for (int k = 0; k < _name.Length; k++)
        {
            if (_name[k] == ' ')
            {
                _name = _name.Remove(k);
            }
        }
        currentUser.transform.FindChild("label").GetComponent<TextMesh>().text = _name;
        currentPrefubList.Add(currentUserPrefab);

    }

    /// <summary>
    /// Mathf.Abs makes the span positive whichever way the rows run; y is held between
    /// startPosition and startPosition plus that span, and x is set to 0.
    /// </summary>
    public void ClampListPosition()
    {
        if (currentPrefubList.Count > 0)
        {
            ListHeight = Mathf.Abs(currentPrefubList[currentPrefubList.Count - 1].transform.FindChild("bg").position.y - currentPrefubList[0].transform.FindChild("bg").position.y);
            transform.position = new Vector3(0, Mathf.Clamp(transform.position.y, startPosition, ListHeight + startPosition), transform.position.z);
        }
    }

    /// <summary>
    /// After clamping, a label is active only when its y is below _yMin and above _yMax, so the
    /// upper limit comes first.
    /// </summary>
    public void SwitchText(float _yMin, float _yMax)
    {
        ClampListPosition();
        for (int i = 0; i < currentPrefubList.Count; i++)
        {
            Transform label = currentPrefubList[i].transform.FindChild("Notification").transform.FindChild("label").transform;
            if (label.position.y < _yMin && label.position.y > _yMax)
            {
                label.gameObject.SetActive(true);
            }
            else
            {
                label.gameObject.SetActive(false);
            }

        }
    }


}
