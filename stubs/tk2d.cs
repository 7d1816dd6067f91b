// Stand-in for the 2D sprite kit (a renderer), not the kit itself: it keeps the sprite id, colour,
// text and playing clip that the scripts set, and draws nothing. tk2dButton is the kit's button as
// the scenes use it: it sends its down, up and click messages to its target object.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	public Color color { get { return renderer.color; } set { renderer.color = value; } }
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>Each clip's length in seconds, as the scene gives it; a looping clip is endless.</summary>
	public Dictionary<string, float> clips = new Dictionary<string, float>();
	public string clip;
	float startedAt;

	public void Play(string name) { clip = name; startedAt = Time.time; }
	public bool IsPlaying(string name)
	{
		return clip == name && clips.TryGetValue(name, out float length) && Time.time - startedAt < length;
	}
}

public class tk2dButton : MonoBehaviour
{
	public GameObject target;
	public string down, up, click;

	void OnMouseDown() { Send(down); }
	void OnMouseUp() { Send(up); }
	void OnMouseUpAsButton() { Send(click); }
	void Send(string message)
	{
		if (target && !string.IsNullOrEmpty(message)) target.SendMessage(message);
	}
}
