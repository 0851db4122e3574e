using UnityEngine;
using System.Collections;

public class AnalitycsWebRequestSender : MonoBehaviour
{
	
	public bool enableLog;
    /// <summary>
    /// Base URL
    /// </summary>
    private string url = "http://analytics.example/collect.php?";
	private string version=string.Empty;
	private string basePrefix=string.Empty;

	void Start(){
		version = Application.version;
		basePrefix=url+"deviceId="+SystemInfo.deviceUniqueIdentifier+"&version="+version;
	}

    /// <summary>
    /// Отправить ID устройства
    /// </summary>
    public void SendDeviceId(){
        string tmpOutputString = basePrefix;
        WWW www = new WWW(tmpOutputString);
        StartCoroutine(WaitForRequest(www));
        Debug.Log("DVID  = " + tmpOutputString);
    }

    /// <summary>
    /// Отправить старт этапа (по номеру этапа)
    /// </summary>
    /// <param name="levelIndex"></param>
    public void SendStartLevel(int levelIndex)
    {
        string tmpOutputString = basePrefix + "&paramName=levelStarted&paramValue=" + levelIndex;
        SendRequest(tmpOutputString);
    }

    /// <summary>
    /// Отправить сообщение что этап пройден с количеством оставшихся ходов
    /// </summary>
    /// <param name="levelIndex"></param>
    /// <param name="movesLeft"></param>
    public void SendLevelPassed(int levelIndex, int movesLeft)
    {
		string tmpOutputString = basePrefix + "&paramName=levelFinishedSuccessful&paramValue=" + levelIndex + "&param2Value=" + movesLeft;
        SendRequest(tmpOutputString);
    }

    //Info About SPELLS and RUNES

    /// <summary>
    /// Отправить сообщение что использовали руну с ID
    /// </summary>
    /// <param name="runeID"></param>
    public void SendUsedRune(int runeID)
    {
		string tmpOutputString = basePrefix + "&paramName=usedRunes&paramValue=" + runeID;
        SendRequest(tmpOutputString);
    }

    /// <summary>
    /// Отправить сообщение что был использован слелл с ID
    /// </summary>
    /// <param name="spellID"></param>
    public void SendUsedSpell(int spellID)
    {
		string tmpOutputString = basePrefix + "&paramName=usedSpell&paramValue=" + spellID;
        SendRequest(tmpOutputString);
    }


    //Info About settings

    /// <summary>
    /// Отправить сообщение, что был куплен пак кристалов
    /// </summary>
    /// <param name="count"></param>
    public void SendBuyCrystals(int count)
    {
		string tmpOutputString = basePrefix + "&paramName=buyCrystals&paramValue=" + count;
        SendRequest(tmpOutputString);
    }

    /// <summary>
    /// Отправить сообщение, что был куплен спеицальный пак кристалов
    /// </summary>
    /// <param name="count"></param>
    public void SendBuyCrystalsSpecial(int count)
    {
		string tmpOutputString = basePrefix + "&paramName=buyCrystalsSpecial&paramValue=" + count;
        SendRequest(tmpOutputString);
    }

    /// <summary>
    /// Отправить сообщение, что была куплена мана
    /// </summary>
    /// <param name="count"></param>
    public void SendBuyMana(int count)
    {
		string tmpOutputString = basePrefix + "&paramName=buyMP&paramValue=" + count;
        SendRequest(tmpOutputString);
    }

    /// <summary>
    /// Отправить сообщение, что были куплены жизни
    /// </summary>
    /// <param name="count"></param>
    public void SendBuyLives(int count)
    {
		string tmpOutputString = basePrefix + "&paramName=buyLife&paramValue=" + count;
        SendRequest(tmpOutputString);
    }

    /// <summary>
    /// Отправить сообщение, что былы куплены заклинания
    /// </summary>
    /// <param name="spellId"></param>
    public void SendBuySpell(int spellId)
    {
		string tmpOutputString = basePrefix + "&paramName=buySpell&paramValue=" + spellId;
        SendRequest(tmpOutputString);
    }

    /// <summary>
    /// Отправить сообщение, что был куплен ход
    /// </summary>
    public void SendBuySteps()
    {
		string tmpOutputString = basePrefix + "&paramName=buySteps&paramValue=5";
        SendRequest(tmpOutputString);
    }
    
    /// <summary>
    /// Отправить полученный запрос на сервер
    /// </summary>
    /// <param name="outputString"></param>
    private void SendRequest( string outputString){

        // Remove Empty Space
        outputString = outputString.Replace(" ",string.Empty);

        WWW www = new WWW(outputString);
        StartCoroutine(WaitForRequest(www));

    	if (enableLog){
            Debug.Log(outputString);
        }

    }

    /// <summary>
    /// Ожидание ответа от сервера аналитики.
    /// При успешном ответе (если включен лог), выводится сообщение об успешной отправке запроса.
    /// Во время возникновения ошибки, срабатывает лог с ошибкой.
    /// </summary>
    /// <param name="www"></param>
    /// <returns></returns>
    IEnumerator WaitForRequest(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
			if (enableLog){
				Debug.Log("WWW Ok!: " + www.data);
			}

        }
        else
        {
			if (enableLog){
				Debug.Log("WWW Error: " + www.error);
			}
        }
    }

}
