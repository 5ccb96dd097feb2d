/*
 * Plays music and sound effects by clip name from Resources/Sound, through a singleton created on
 * first use that survives scene loads.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour{
    private AudioSource mAudioSource;
    private static SoundManager _instance = null;

    public static SoundManager Instance //다른 스크립트에서 호출할때 쓰이는 프로퍼티
    {
        get
        {
            if (_instance == null)
            {
                //_instance가 없다면 새로 생성해서 넣어주도록 구성해보았다.
                GameObject obj = new GameObject("SoundManager");
                // AddComponent runs Awake at once, so the AudioSource is ready before the instance
                // is returned.
                _instance = obj.AddComponent<SoundManager>();
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }

    void Awake()
    {
        mAudioSource = this.GetComponent<AudioSource>();
        if (mAudioSource == null)
        {
            mAudioSource = this.gameObject.AddComponent<AudioSource>();
        }

        mAudioSource.playOnAwake = false;
        mAudioSource.loop = true;
    }

    public void PlayBGM(string clipname) {
        mAudioSource.clip = Resources.Load<AudioClip>("Sound/" +clipname);
        mAudioSource.Play();
    }

    public void StopBGM() {
        mAudioSource.Stop();
    }

    public void PlayFX(string clipname) {
        // Effects play from a temporary source at the origin, so they overlap the looping music
        // and each other.
        AudioSource.PlayClipAtPoint (Resources.Load<AudioClip>("Sound/" +clipname),Vector3.zero);
    }
}
