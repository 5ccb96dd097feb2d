/*
 * On start, shows an ad through scUnityAD and waits for it, then loads the dispatcher scene and
 * reports the finished ad to scSceneDispatcher.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(scUnityAD))]
public class AutoInvokeUnityADReward: MonoBehaviour{
	
	private AndroidJavaObject curActivity;
	void Start(){
		StartCoroutine(main());
	}



	IEnumerator main(){
		yield return StartCoroutine( scUnityAD.Instance.ShowAndWait(false));
		SceneManager.LoadScene("sceneDispatcher");
		scSceneDispatcher.instance.onAdsFinish();
	}



	
}
