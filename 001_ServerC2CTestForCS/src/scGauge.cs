/*
 * Draws an HP bar from the public `HP` and `MaxHP`, comparing them each frame with cached copies
 * to spot changes. On a change it updates the label and, if enabled, shakes the main camera when
 * HP drops. The front fill jumps straight to the HP ratio, while the shadow fill eases toward it
 * to show the recent loss or gain.
 */
using UnityEngine;

public class scGauge : MonoBehaviour {

    public GameObject content;

    [SerializeField]
    private UISprite sp_background;

    [SerializeField]
    private UISprite sp_shadow;

    [SerializeField]
    private UISprite sp_front;

    [SerializeField]
    private UILabel lb_CurrentHP;

    public UILabel CurrentHP {
        get { return lb_CurrentHP; }
    }

    public int HP;

    public int MaxHP;

    private int chp;

    private int cmaxhp;

    public bool CameraShakeWhenDamageDealt;

    float speedratio = 0.03f;

    void Update() {
        // The cached values start at 0, so a nonzero `HP` or `MaxHP` counts as a change on the
        // first frame.
        bool issame_hp = chp == HP;
        bool issame_max_hp = cmaxhp == MaxHP;

        bool ishp_higher = chp > HP;

        chp = HP;
        cmaxhp = MaxHP;

        if (!issame_hp || !issame_max_hp) {
            lb_CurrentHP.text = chp.ToString();

            // The shake happens only on a decrease in HP, not on healing or on a change to the
            // maximum alone.
            if (issame_hp == false && ishp_higher && CameraShakeWhenDamageDealt) {
                StartCoroutine(scCameraShaker.Instance.ShakeVertical(scCameraShaker.CameraType.Main, 0.05f, 0.3f, 0.05f));
            }
        }

        // E.g. 30 of 120 HP gives 0.25.
        float current_ratio = (float)chp / (float)cmaxhp;
        sp_front.fillAmount = current_ratio;

        if (!Mathf.Approximately(sp_shadow.fillAmount, sp_front.fillAmount)) {
            // Once the gap is under 0.01 the shadow snaps, so the easing below ends instead of
            // shrinking forever.
            if (Mathf.Abs(sp_front.fillAmount - sp_shadow.fillAmount) < 0.01f) {
                sp_shadow.fillAmount = sp_front.fillAmount;
            } else {
                float add = (sp_front.fillAmount - sp_shadow.fillAmount);
                // Closes 3% of the remaining gap each frame; e.g. a gap of 0.5 moves 0.015 on the
                // first frame.
                add *= speedratio;
                sp_shadow.fillAmount += add;
            }
        }
    }
}
