// Stand-in for the NGUI widget library (written for this project), in the global namespace as NGUI
// declares it: only what the game's scripts use. Labels and the chat list print what they show.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour { }

public class UILabel : MonoBehaviour
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value;
			Console.WriteLine("[UILabel " + name + "] " + value);
		}
	}
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
	public float alpha = 1f;
	public UIAtlas atlas;
	public float fillAmount = 1f;
	public Vector3 worldCenter { get { return transform.position; } }
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UISpriteAnimation : MonoBehaviour
{
	public bool isPlaying;
	public void RebuildSpriteList() { }
}

public class UITextList : MonoBehaviour
{
	public void Add(string text) { Console.WriteLine("[Chat] " + text); }
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();
	public bool value;
	public int group;
	public System.Action onChange;

	void Awake() { list.Add(this); }
	void OnDestroy() { list.Remove(this); }

	// A click makes this the only true toggle of its group.
	void OnClick()
	{
		if (group != 0)
			foreach (UIToggle t in list)
				if (t.group == group)
					t.value = false;
		value = true;
		if (onChange != null)
			onChange();
	}
}
