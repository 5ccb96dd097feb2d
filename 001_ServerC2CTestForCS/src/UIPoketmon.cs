/*
 * Shows one slot's creature from `UserInfo`: its name, icon, animated sprite, HP and EP bars and
 * labels, and its death, selection, casting and charge markers. Every instance joins a static list
 * in `Awake` and leaves it in `OnDestroy`, so the static `UpdateUIAll` calls can refresh all live
 * panels, or only those showing a given slot. The name, icon and atlas are reloaded only when the
 * slot changes, while the per-state fields are refreshed on every update. The EP shown is the
 * progress within one bar, whose size is the "EPU" column of the creature's charged move.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPoketmon : MonoBehaviour {
    /// <summary>
    /// Key into `UserInfo`; slots below 10 use the back-view sprites, and slot 10 and above use the
    /// front-view ones.
    /// </summary>
    public int slot;
    
    public UILabel labelName;
    public UISprite texUIPkmon;
    public UISprite texPkmonBall;
    public UISprite texDeathMark;
    public UISprite texPkmonIcon;
    public UISprite texSelect;
    public UISlider sliderHP;
    public UISlider sliderEP;
    public UILabel labelHP;
    public UILabel labelEP;
    public UIToggle tgChange;
    public UISpriteAnimation effCasting;
    public UISprite texChargingCount;

    /// <summary>
    /// When false, neither `UpdateUIAll` overload refreshes this panel.
    /// </summary>
    public bool autoUpdate= true;

    /// <summary>
    /// Shared by all instances; it holds only panels that are awake and not yet destroyed.
    /// </summary>
    static List<UIPoketmon> mList =  new List<UIPoketmon>();
    public static void UpdateUIAll(int _slot) {
        foreach (var item in mList) {
            if (item.slot == _slot && item.autoUpdate) item.UpdateUI();
        }
    }
    public static void UpdateUIAll() {
        foreach (var item in mList) {
            if (item.autoUpdate) item.UpdateUI();
        }
    }

    /// <summary>
    /// Starts at -1, so the first update loads the assets for any slot other than -1.
    /// </summary>
    int mCurrentSlot = -1;

    void Awake() {
        mList.Add(this);
    }

    void OnDestroy() {
        mList.Remove(this);
    }

    void UpdateUI() {
        UpdatePkmon();
    }

    void UpdatePkmon() {
        if (mCurrentSlot != slot) {
            mCurrentSlot = slot;

            var p = UserInfo.instance.GetPkmon(slot);
            if (labelName) labelName.text = p.name;
            // "D3" zero-pads the id, e.g. 25 becomes "025".
            if (texPkmonIcon) texPkmonIcon.spriteName = p.id.ToString("D3");
            // E.g. slot 3 loads from "Texture/Poketmon/Back/", slot 12 from
            // "Texture/Poketmon/Front/".
            string prefix = slot < 10 ? "Texture/Poketmon/Back/" : "Texture/Poketmon/Front/";
            if (texUIPkmon) {
                UIAtlas atlas = Resources.Load<UIAtlas>(prefix + p.id);
                texUIPkmon.atlas = atlas;
                // Rebuilding the frame list makes the animation use the frames of the newly
                // assigned atlas.
                texUIPkmon.GetComponent<UISpriteAnimation>().RebuildSpriteList();
            }
        }

        UpdatePkmonInfo();
    }

    void UpdatePkmonInfo () {
        var pkmon = UserInfo.instance.GetPkmon(slot);
        // The size of one EP bar, taken from the move table; this is separate from the creature's
        // own `maxep`, which caps the total.
        int maxep = int.Parse(DataManager.CMoveData.GetData(pkmon.cmove, "EPU"));
        
        if (texPkmonBall) {
            texPkmonBall.color = pkmon.death ? Color.gray : Color.white;
            if (texPkmonBall.spriteName.StartsWith("UI_Icon_Ball")) {
                // The ball is recoloured only while its sprite is one of the "UI_Icon_Ball"
                // family: red for the enemy's active slot, green otherwise.
                texPkmonBall.spriteName = (slot == UserInfo.instance.playEnemySlot) ? "UI_Icon_Ball_Red" : "UI_Icon_Ball_Green";
            }
        }

        if (texDeathMark) {
            texDeathMark.color = pkmon.death ?Color.white : Color.clear;
        }

        if (sliderHP) {
            sliderHP.value = (float)pkmon.hp / (float)pkmon.maxhp;
        }
        if (sliderEP) {
            if (pkmon.maxep <= pkmon.ep) {
                sliderEP.value = 1;
            } else {
                 // Shows progress within the current bar; e.g. ep 130 with EPU 50 and maxep 150
                 // gives 130 % 50 = 30, so 0.6.
                 sliderEP.value = (float)(pkmon.ep % maxep) / (float)maxep;
            }
        }
        
        if (tgChange) {
            if (pkmon.death) { // 죽으면 변경 불가.
                tgChange.value = false;
            }

            // Disabling the collider stops clicks, so a dead creature cannot be chosen for a
            // switch.
            tgChange.GetComponent<Collider>().enabled = !pkmon.death;
        }

        if (texSelect) {
            // The selection overlay is hidden only for the player's own active slot.
            texSelect.color = slot == UserInfo.instance.playMySlot ? Color.clear : Color.white;
        }

        if (effCasting) {
            effCasting.gameObject.SetActive(pkmon.casting);
            effCasting.transform.position = texUIPkmon.worldCenter;
        }

        if (texUIPkmon) {
            texUIPkmon.color = pkmon.death ? Color.clear : Color.white;
        }

        if (texChargingCount) {
            // A count of 0 hides the marker; otherwise the count picks the sprite, e.g. 2 gives
            // "ChargingCount2".
            int count = DataManager.GetCMoveCount(pkmon);
            if (count == 0) {
                texChargingCount.alpha = 0;
            } else {
                texChargingCount.alpha = 1;
                texChargingCount.spriteName = "ChargingCount" + count.ToString();
            }

        }

        if (labelHP) {
            labelHP.text = string.Format("{0} / {1}", pkmon.hp, pkmon.maxhp);
        }

        if (labelEP) {
            if (pkmon.ep >= pkmon.maxep) {
                labelEP.text = string.Format("{0} / {1}", maxep, maxep);
            } else {
                // Matches the bar above: the same example reads "30 / 50".
                labelEP.text = string.Format("{0} / {1}", (pkmon.ep % maxep), maxep);
            }
        }
    }
}
