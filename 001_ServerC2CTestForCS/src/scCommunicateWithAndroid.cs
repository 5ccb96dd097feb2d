/*
 * On Awake, asks the current Android activity for a data string through callPokemons, then saves a
 * received string statically and loads the matching scene. SetPokemonsStr is the one place the
 * string is saved; in this file it is called only when no activity is found, with a fixed string.
 * ExitMaching goes back to the sceneDispatcher scene instead.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class scCommunicateWithAndroid : MonoBehaviour
{
	private AndroidJavaObject curActivity;
	private string strData;
	/// <summary>
	/// Static, so the value outlives this component when LoadLevel replaces the scene; null until
	/// SetPokemonsStr runs.
	/// </summary>
	public static String lastReceivedString = null;

	void Awake(){
		Debug.Log ("GetUserInfoData Call");
		CallUserInfoData ();
		Debug.Log ("GetUserInfoData Call after" );
	}

	void CallUserInfoData( )
	{
		Debug.Log ( "curactivity == null ? " + (curActivity == null));
		// The activity is looked up through UnityPlayer.currentActivity once and cached in the
		// field.
		if (curActivity == null) 
		{
			AndroidJavaClass jc = new AndroidJavaClass ( "com.unity3d.player.UnityPlayer" );
			curActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		}
		if ( curActivity != null )
		{
			// Sends a fixed argument to the Java method; no value is read back here.
			curActivity.Call( "callPokemons", "Asdf" );
		}
		else
		{
			SetPokemonsStr("KR/3/sampleGroup/sampleUser/9/129/MAGIKARP/9/14/water//10/Splash/Struggle/129/MAGIKARP/5/9/water//10/Splash/Struggle/23/EKANS/10/11/poison//10/Poison Sting/Wrap/63/ABRA/11/7/psychic//10/Zen Headbutt/Psyshock/16/PIDGEY/9/9/flying/normal/10/Quick Attack/Aerial Ace/90/SHELLDER/12/11/water//10/Tackle/Icy Wind/30/Nidorina/57/59/poison//58/Poison Sting/Sludge Bomb/89/Muk/77/80/poison//86/Acid/Dark Pulse/73/Tentacruel/73/83/poison/water/66/Acid/Sludge Bomb/87/Dewgong/67/81/water/ice/74/Ice Shard/Aqua Jet/110/Weezing/81/84/poison//54/Acid/Shadow Ball/137/Porygon/67/68/normal//54/Tackle/Signal Beam");
		}
	}

	void SetPokemonsStr( string strData )
	{
		Debug.Log( "Recv " + strData );
		this.strData = strData;
		// Copied to the static field before LoadLevel, because this object may be destroyed along
		// with the old scene.
		lastReceivedString = this.strData;
		Debug.Log("Changje Scene");
		Application.LoadLevel("matching");
		Debug.Log("Changje Scene Complete");
	}

	/// <summary>
	/// The string parameter is never read.
	/// </summary>
	void ExitMaching(string nullObject)
	{
		Debug.Log("exit maching");
		Application.LoadLevel("sceneDispatcher");
	}
}
