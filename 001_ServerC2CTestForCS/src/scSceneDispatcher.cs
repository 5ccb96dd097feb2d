/*
 * Scene hub that, on its first Awake in a process, asks the Android activity to run callUnityMode.
 * It also offers entry points that load the pre_matching or rewardAdScene scene, and one that
 * tells the activity the ads finished. The static flag keeps the Android call to once, even when
 * this scene is loaded again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class scSceneDispatcher : MonoBehaviour {
	/// <summary>
	/// Static, so it stays false across later loads of this scene.
	/// </summary>
	private static bool isFirstTime = true;
	public static scSceneDispatcher instance;
	private AndroidJavaObject curActivity;
	private string strData;
	
	void Awake(){
		// Both branches end with instance set to this, so the newest dispatcher replaces any
		// earlier one.
		if (instance == null || !instance.Equals(this))
		{
			instance = this;
		}
		Debug.Log ("ScendDispatcher is awaked");
		if (isFirstTime == true) 
		{
			Debug.Log ("GetUnityMode Call - first time");
			CallUnityMode ();
			Debug.Log ("GetUnityMode Call after");
			isFirstTime = false;
		}
		else
		{
			Debug.Log ("after second times - Nothing to do");
		}
		Debug.Log ("ScendDispatcher is awaked - end");
	}
	void CallUnityMode( )
	{
		Debug.LogError ( "CallUnityMode" );
		Debug.Log ( "curactivity == null ? " + (curActivity == null));
		// Cached per component; a new component looks the activity up again.
		if (curActivity == null) 
		{
			AndroidJavaClass jc = new AndroidJavaClass ( "com.unity3d.player.UnityPlayer" );
			curActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		}
		curActivity.Call ("callUnityMode", string.Empty);
	}

	/// <summary>
	/// The parameter is not read; it only gives the method a single-string signature.
	/// </summary>
	public void StartBattle(string nullString)
	{
		Debug.Log ( "StartBattle");
		SceneManager.LoadScene("pre_matching");
		Debug.Log( "StartBattle-end");
	}

	public void StartRewardAD(string nullString)
	{
		Debug.Log ( "StartRewardAD");
		SceneManager.LoadScene("rewardAdScene");
		Debug.Log( "StartRewardAD-end");
	}

	public void onAdsFinish()
	{
		Debug.Log("onAdsFinish");
		AndroidJavaClass jc = new AndroidJavaClass ( "com.unity3d.player.UnityPlayer" );
		// Looks the activity up anew into a local rather than using the cached field, so this does
		// not depend on CallUnityMode having run on this component.
		AndroidJavaObject curActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		curActivity.Call ("onADsfinish");
	}
}
