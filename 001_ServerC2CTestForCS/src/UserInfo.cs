/*
 * Holds the session and match state for the scene, reached through a static instance that `Awake`
 * assigns, so the most recently awakened component wins. It maps slot numbers to creature records,
 * tracks each side's active slot, and keeps the pending command for each side. In offline mode the
 * enemy's command is not stored but built on every read from the enemy's active slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInfo : MonoBehaviour {
    static UserInfo _instance;

    public static UserInfo instance {
        get { return _instance; }
    }

    public bool isVsFriend = false;
    public bool isOffline = true;
    // offline-일 때도 네트워크에 잠시 연결 되었는지 검사.
    public bool isTempOffline = false;
    public string matchid;
    public int level;
    public string username = string.Empty;
    public string enemyname = string.Empty;
    public string friendname = string.Empty;
    
    public int randomseed { get; set; }

    public string language = "KR";

    /// <summary>
    /// Slot number to creature; adding the same slot twice throws.
    /// </summary>
    Dictionary<int, Poketmon> mPkmonInfo = new Dictionary<int, Poketmon>();

    public void AddPoketmonInfo(int slot, Poketmon pkmon) {
        Debug.Log("addPokemon:" + slot + "/" + pkmon.name);
        mPkmonInfo.Add(slot, pkmon);
    }

    public Poketmon GetPkmon(int slot) {
        if (mPkmonInfo.ContainsKey(slot)) {
            return mPkmonInfo[slot];
        }
        // Unknown slots give null rather than throwing.
        return null;
    }

    /// <summary>
    /// -1 means no active slot; reading `playMyPkmon` in that state throws unless slot -1 was
    /// added.
    /// </summary>
    int mPlayMySlot = -1;
    public int playMySlot {
        get { return mPlayMySlot; }
        set { mPlayMySlot = value; }
    }

    int mPlayEnemySlot = -1;
    public int playEnemySlot {
        get { return mPlayEnemySlot; }
        set { mPlayEnemySlot = value; }
    }

    /// <summary>
    /// Uses the indexer rather than `GetPkmon`, so a missing slot throws `KeyNotFoundException`
    /// instead of returning null.
    /// </summary>
    public Poketmon playMyPkmon { get { return mPkmonInfo[mPlayMySlot]; } }

    public Poketmon playEnemyPkmon { get { return mPkmonInfo[mPlayEnemySlot]; } }

    Command mCmdMy = new Command(ECommand.QMove, 0);
    public Command cmdMy {
        get { return mCmdMy; }
        set { mCmdMy = value; }
    }

    Command mCmdEnemy = new Command(ECommand.QMove, 10);
    public Command cmdEnemy {
        get { 
            if (isOffline) {
                // A fresh command on each read, a charged move tied to the enemy's active slot; a
                // value set while offline is kept and returned once `isOffline` becomes false.
                return new Command() {
                    action = ECommand.CMove,
                    changeSlot = mPlayEnemySlot,
                };
            } else {
                return mCmdEnemy;
            }

        }
        set { mCmdEnemy = value; }
    }

    // Use this for initialization
    void Awake() {
        _instance = this;
    }
}
