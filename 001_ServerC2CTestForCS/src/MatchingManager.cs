/*
 * Drives the matchmaking scene: on load it makes sure a persistent UserInfo exists, spawns the
 * network manager for online play, and in offline mode goes straight to the battle scene. Online,
 * a coroutine hooks three network callbacks, waits for the connection, joins the queue and,
 * outside friend matches, falls back to offline after ten seconds without a match. A match notice
 * stores the duel id, opponent and random seed in UserInfo, and the arrival of the opponent's team
 * starts the battle. The static matched flag links these callbacks to the coroutine's timeout and
 * is cleared on each battle start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using System.Collections;
using System.Collections.Generic;
using Nettention.Proud;
using ProudNetClient;

using Util;

public class MatchingManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this component and scene loads; StartBattle clears it so the next
    /// matching scene starts unmatched.
    /// </summary>
    public static bool matched = false;

    void Awake()
    {
        DataManager.Initalize();
        // UserInfo must exist before InitalizeNetwork reads its isOffline flag.
        InitalizeUserInfo();
        InitalizeNetwork();
        
        if (UserInfo.instance.isOffline)
            StartBattle();

        SoundManager.Instance.PlayBGM("BGM_Main");
    }

    public void CancelMatching()
    {
        Destroy(UserInfo.instance.gameObject);
        if (scNetworkManager.Instance)
            Destroy(scNetworkManager.Instance.gameObject);
        AndroidManager.Instance.CancelMatching();
        SceneManager.LoadScene("sceneDispatcher");
    }

    public void ChangeToOffline()
    {
        Destroy(UserInfo.instance.gameObject);
        if (scNetworkManager.Instance)
            Destroy(scNetworkManager.Instance.gameObject);
        SceneManager.LoadScene("pre_matching");
        AndroidManager.Instance.ChangeToOffline();
    }

    public void InitalizeUserInfo()
    {
        if(UserInfo.instance == null)
        {
            GameObject go = new GameObject("UserInfo");
            go.AddComponent<UserInfo>();
            // Kept across scene loads, so later scenes and any repeat of this scene reuse the same
            // instance.
            DontDestroyOnLoad(go);
        }

        AndroidManager.Instance.InitailzePoketmon();
    }

    void InitalizeNetwork()
    {
        if (UserInfo.instance.isOffline)
            return;

        Instantiate(Resources.Load("NetworkManager"));
    }

    public UILabel labelTip;
    public UILabel labelMaching;

    IEnumerator Start()
    {
        // Started before the connection wait, so the ten-second timeout below also counts time
        // spent connecting.
        System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

        scHandlers.Instance.RecvDuelMatched = new DelegateVoid3Param<string, string, int>(RevDuelMatched);
        scHandlers.Instance.RecvDuelFirstInitializeData = new DelegateVoid1Param<List<Poketmon>>(RecvDuelFirstInitializeData);
        scHandlers.Instance.RequestedFirstMatchSyncInfo = new DelegateReturn0Param<List<Poketmon>>(RequestedFirstMatchSyncInfo);
        while (!scProudNetClient.Instance.IsConnected)
        {
            yield return null;
        }
        Debug.Log("Connet");
        scNetworkManager.Instance.SendBeginQueue(0, "kr", UserInfo.instance.username, UserInfo.instance.friendname);
        labelTip.text = string.Format("{0}\n\n{1}\n\n{2}\n\n{3}", DataManager.GetText("Tip1"), DataManager.GetText("Tip2"), DataManager.GetText("Tip3"), DataManager.GetText("Tip4"));
        labelMaching.text = DataManager.GetText("Matching");

        Debug.Log("Begin Queue");

        if(UserInfo.instance.isVsFriend == false)
        {
            while (sw.ElapsedMilliseconds < 10000 && matched == false)
            {
                yield return null;
            }
            if (!matched)
            {
                ChangeToOffline();
            }
        }
    }

    void RevDuelMatched(string duel_uuid, string uuid, int randomseed)
    {
        matched = true;
        UserInfo.instance.matchid = duel_uuid;
        UserInfo.instance.enemyname = uuid;
        UserInfo.instance.randomseed = randomseed;

        AndroidManager.Instance.MatchingSuccuss(randomseed.ToString());
        Debug.Log("Duel Matched!"+randomseed.ToString());
    }

    void RecvDuelFirstInitializeData(List<Poketmon> pkmonEnemy)
    {
        Debug.Log("Rev Enemy Info!");
        for(int i = 0; i < pkmonEnemy.Count; i++)
        {
            // Enemy slots start at 10 so they stay clear of the player's own slots 0-9: three
            // enemies go to slots 10, 11 and 12.
            pkmonEnemy[i].slot = i + 10; // 10부터 적 포켓몬
            UserInfo.instance.AddPoketmonInfo(pkmonEnemy[i].slot, pkmonEnemy[i]);
        }
        StartBattle();
    }

    List<Poketmon> RequestedFirstMatchSyncInfo()
    {
        Debug.Log("RequestedFirstMatchSyncInfo!");
        List<Poketmon> pkmonMy = new List<Poketmon>();
        // Stops at the first empty slot, so with slots 0, 1 and 3 filled only two entries are
        // sent.
        for (int i = 0; i < 10; i++)
        {
            Poketmon pkmon = UserInfo.instance.GetPkmon(i);
            if (pkmon == null)
                break;
            pkmonMy.Add(pkmon);
        }
        return pkmonMy;
    }

    void StartBattle()
    {
        matched = false;

        Debug.Log("Load Battle Start!");
        Application.LoadLevel("UI_Work");
        Debug.Log("Load Battle End!");
    }
}
