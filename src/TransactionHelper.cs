/*
 * Settles stored crystal purchases at startup: each waiting transaction's URL is requested, a
 * reply of exactly "true" adds its crystals and reports them, and any reply without a network
 * error removes the entry before the next is checked.
 */
using UnityEngine;
using System.Collections;

public class TransactionHelper : MonoBehaviour {

	void Start () 
    {
        StartTransactions();
	}

    private void StartTransactions()
    {
        int crystals;
        string url;
        string key;
        bool end = PlayerInfoIO.GetWaitingTransaction(out url, out crystals, out key);
        if (end)
        {
            try
            {
                StartCoroutine(CheckTransaction(url, crystals, key));
            }
            catch
            {
            }
        }
    }

    IEnumerator CheckTransaction(string url, int crystals, string key)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            Debug.Log("CheckTransaction Ok!: " + www.text);
            if (www.text == "true")
            {
                PlayerInfoIO.coins += crystals;
                UIManager.Instance.GetComponent<AnalitycsWebRequestSender>().SendBuyCrystals(crystals);
            }
            PlayerInfoIO.DeleteWaitingTransaction(key);
        }
        // On a network error the entry stays and the check restarts.
        StartTransactions();
    }

}
