using System.Collections;
using UnityEngine;

public class scCameraShaker : MonoBehaviour {
	public enum CameraType {
		Main,
	}

	private static scCameraShaker _instance = null;

	public static scCameraShaker Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("scCameraShaker");
				_instance = obj.AddComponent<scCameraShaker>();
				DontDestroyOnLoad(obj);
			}
			return _instance;
		}
	}

	// Moves the camera up and down by amount every interval for duration, then puts it back. With no
	// camera it does nothing.
	public IEnumerator ShakeVertical(CameraType type, float amount, float duration, float interval)
	{
		Camera camera = Camera.main;
		if (camera == null)
			yield break;

		Vector3 origin = camera.transform.localPosition;
		float direction = 1.0f;
		for (float elapsed = 0.0f; elapsed < duration; elapsed += interval) {
			camera.transform.localPosition = origin + Vector3.up * (amount * direction);
			direction = -direction;
			yield return new WaitForSeconds(interval);
		}
		camera.transform.localPosition = origin;
	}
}
