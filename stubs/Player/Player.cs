// Stand-in for the Unity player (host program, not rebuilt): it opens LoadingScene, loads scenes by name on the
// code's request, runs the frame loop and takes the player's input as lines on stdin:
//   click PATH | type PATH TEXT (no TEXT: an empty input) | drag PATH DX DY | screen | wait SECONDS | quit
// PATH is the hierarchy path of a GameObject, root first, parts joined by '/'.
// Tests drive the game through the same members (Start, Click, Type, Drag, Settle, Run, Find, Screen).
using System;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
	const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		Start();
		string line;
		while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			string[] parts = line.Split(new[] { ' ' }, 3);
			switch (parts[0])
			{
			case "quit":
				return 0;
			case "screen":
				Console.WriteLine(Screen());
				break;
			case "wait":
				Run(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "click":
				if (parts.Length >= 2)
					Click(parts[1]);
				break;
			case "drag":
				string[] delta = line.Split(' ');
				if (delta.Length >= 4)
					Drag(delta[1], float.Parse(delta[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(delta[3], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "type":
				if (parts.Length >= 2)
					Type(parts[1], parts.Length >= 3 ? parts[2] : "");
				break;
			default:
				Console.WriteLine("? unknown command: " + parts[0]);
				break;
			}
		}
		return 0;
	}

	// Opens LoadingScene, as the player does, and runs it until it settles.
	public static void Start()
	{
		Application.RegisterScene("LoadingScene", typeof(LoadingScene));
		Application.RegisterScene("MainScene", typeof(MainContainer));
		Application.LoadLevel("LoadingScene");
		Settle();
	}

	// As NGUI's camera, a click (press, release, click) reaches only objects whose collider (if any) is on; an object
	// without one of its own is touched through those of its children (a tool bar button through its button), so it is
	// not reached when all of theirs are off. False if nothing was clicked.
	public static bool Click(string path)
	{
		return Act(path, go => {
			Collider collider = Get<Collider>(go.transform);
			if (collider != null && !collider.enabled || collider == null && Colliders(go.transform, false) > 0 && Colliders(go.transform, true) == 0)
			{
				Console.WriteLine("? disabled: " + path);
				return false;
			}
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return true;
		});
	}

	// The colliders (those on, or all) of the object's active children and theirs.
	static int Colliders(Transform t, bool on)
	{
		int n = 0;
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeSelf)
				continue;
			Collider collider = Get<Collider>(child);
			n += (collider != null && (!on || collider.enabled) ? 1 : 0) + Colliders(child, on);
		}
		return n;
	}

	// A swipe from the object, as NGUI's camera sends it: a press, a drag of (dx, dy) pixels within one frame, a release.
	public static bool Drag(string path, float dx, float dy)
	{
		return Act(path, go => {
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Frame();
			go.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
			Frame();
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			return true;
		});
	}

	public static bool Type(string path, string text)
	{
		return Act(path, go => {
			UIInput input = go.GetComponent<UIInput>();
			input.text = text;
			input.Submit();
			return true;
		});
	}

	static bool Act(string path, Func<GameObject, bool> action)
	{
		GameObject go = Find(path);
		if (go == null)
		{
			Console.WriteLine("? no active object at " + path);
			return false;
		}
		bool done = action(go);
		Settle();
		return done;
	}

	// Runs game time, waiting in real time while requests to the server are in flight.
	public static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += FrameTime)
			Frame();
	}

	// Runs frames until no request has been in flight for three seconds of game time (two minutes at most).
	public static void Settle()
	{
		DateTime limit = DateTime.Now.AddMinutes(2);
		float idle = 0f;
		while (idle < 3f && DateTime.Now < limit && !Application.QuitRequested)
		{
			Frame();
			idle = PlayerLoop.PendingRequests > 0 ? 0f : idle + FrameTime;
		}
	}

	// While a request is in flight a frame lasts its real time, so the client's connect timeout is not outrun on a slow machine.
	static void Frame()
	{
		if (PlayerLoop.PendingRequests > 0)
			Thread.Sleep((int)(FrameTime * 1000));
		PlayerLoop.RunFrame(FrameTime);
	}

	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		foreach (GameObject root in PlayerLoop.Roots)
		{
			if (root.name != names[0] || !root.activeInHierarchy)
				continue;
			Transform t = root.transform;
			for (int i = 1; t != null && i < names.Length; i++)
				t = Child(t, names[i]);
			if (t != null && t.gameObject.activeInHierarchy)
				return t.gameObject;
		}
		return null;
	}

	// "name#n" is the n-th active child of that name (list items share their template's name).
	static Transform Child(Transform parent, string part)
	{
		int hash = part.LastIndexOf('#'), n;
		if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out n))
		{
			foreach (Transform c in parent)
				if (c.name == part)
					return c;
			return null;
		}
		string name = part.Substring(0, hash);
		foreach (Transform c in parent)
			if (c.name == name && c.gameObject.activeSelf && --n == 0)
				return c;
		return null;
	}

	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in PlayerLoop.Roots)
			if (root.activeInHierarchy)
				Print(root.transform, 0, sb);
		return sb.ToString();
	}

	// What the object holds; unlike GetComponent, never adds a component to a placeholder.
	static T Get<T>(Transform t) where T : Component
	{
		T[] found = t.gameObject.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	static void Print(Transform t, int depth, StringBuilder sb)
	{
		sb.Append(' ', depth * 2).Append(t.name);
		UILabel label = Get<UILabel>(t);
		if (label != null && !string.IsNullOrEmpty(label.text))
			sb.Append("  label=\"").Append(label.text).Append('"');
		UISprite sprite = Get<UISprite>(t);
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			sb.Append("  sprite=").Append(sprite.spriteName);
		UIInput input = Get<UIInput>(t);
		if (input != null)
			sb.Append("  input=\"").Append(input.text).Append('"');
		UICheckbox box = Get<UICheckbox>(t);
		if (box != null && box.isChecked)
			sb.Append("  checked");
		sb.Append('\n');
		foreach (Transform child in t)
			if (child.gameObject.activeInHierarchy)
				Print(child, depth + 1, sb);
	}
}
