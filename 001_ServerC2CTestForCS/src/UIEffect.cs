using UnityEngine;

public class UIEffect : MonoBehaviour {
    UISpriteAnimation[] animations;

    // Use this for initialization
    void Start () {
        // Inactive children are included too.
        animations = GetComponentsInChildren<UISpriteAnimation>(true);
    }
	
	// Update is called once per frame
	void Update () {
        // Returns while any animation still plays. If no animations were found, the object is
        // destroyed on its first Update.
        if (animations != null) {
            foreach (UISpriteAnimation anim in animations) {
                if (anim.isPlaying)
                    return;
            }
        }
        // 만약 애니메이션 객체의 모든 애니메이션 이 종료되었으면 자신을 파괴한다.
        Destroy(gameObject);
    }
}
