using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class scUnityAD : MonoBehaviour {
	private static scUnityAD _instance = null;

	public static scUnityAD Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("scUnityAD");
				_instance = obj.AddComponent<scUnityAD>();
				DontDestroyOnLoad(obj);
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	// Shows an ad ("video" may be skipped, "rewardedVideo" may not) and ends when it has finished.
	public IEnumerator ShowAndWait(bool skippable)
	{
		string placement = skippable ? "video" : "rewardedVideo";
		while (!Advertisement.IsReady(placement))
			yield return null;

		bool finished = false;
		Advertisement.Show(placement, new ShowOptions { resultCallback = result => finished = true });
		while (!finished)
			yield return null;
	}
}
