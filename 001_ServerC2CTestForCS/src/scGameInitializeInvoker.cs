using UnityEngine;

/// <summary>
/// On Awake, calls DataManager.Initalize once per instance, guarded by a flag set before the call.
/// </summary>
public class scGameInitializeInvoker : MonoBehaviour {

	bool initialized = false;

	// Use this for initialization
	void Awake () {
		InitializeTotal ();
	}

	private void InitializeTotal()
	{
		if (initialized) {
			return;
		}
		initialized = true;
		DataManager.Initalize ();
	}
}
