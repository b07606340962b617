// Stand-in for the Unity player (host program, not rebuilt): it opens LoadingScene, loads scenes by name on the
// code's request, runs the frame loop and takes the player's input as lines on stdin:
//   click PATH | type PATH TEXT | screen | wait SECONDS | quit
// PATH is the hierarchy path of a GameObject, root first, parts joined by '/'.
using System;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
	const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		Application.RegisterScene("LoadingScene", typeof(LoadingScene));
		Application.RegisterScene("MainScene", typeof(MainContainer));
		Application.LoadLevel("LoadingScene");
		Settle();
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
				Act(parts, 2, go => {
					// As NGUI's camera, a click reaches only objects whose collider (if any) is on.
					Collider collider = Get<Collider>(go.transform);
					if (collider != null && !collider.enabled)
						Console.WriteLine("? disabled: " + parts[1]);
					else
						go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				});
				break;
			case "type":
				Act(parts, 3, go => {
					UIInput input = go.GetComponent<UIInput>();
					input.text = parts[2];
					input.Submit();
				});
				break;
			default:
				Console.WriteLine("? unknown command: " + parts[0]);
				break;
			}
		}
		return 0;
	}

	static void Act(string[] parts, int count, Action<GameObject> action)
	{
		GameObject go = parts.Length >= count ? Find(parts[1]) : null;
		if (go == null)
		{
			Console.WriteLine("? no active object at " + (parts.Length > 1 ? parts[1] : ""));
			return;
		}
		action(go);
		Settle();
	}

	// Runs game time, waiting in real time while requests to the server are in flight.
	static void Run(float seconds)
	{
		for (float t = 0f; t < seconds; t += FrameTime)
			Frame();
	}

	// Runs frames until no request has been in flight for three seconds of game time (two minutes at most).
	static void Settle()
	{
		DateTime limit = DateTime.Now.AddMinutes(2);
		float idle = 0f;
		while (idle < 3f && DateTime.Now < limit && !Application.QuitRequested)
		{
			Frame();
			idle = PlayerLoop.PendingRequests > 0 ? 0f : idle + FrameTime;
		}
	}

	static void Frame()
	{
		if (PlayerLoop.PendingRequests > 0)
			Thread.Sleep(5);
		PlayerLoop.RunFrame(FrameTime);
	}

	static GameObject Find(string path)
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
			return parent.Find(part);
		string name = part.Substring(0, hash);
		foreach (Transform c in parent)
			if (c.name == name && c.gameObject.activeSelf && --n == 0)
				return c;
		return null;
	}

	static string Screen()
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
		sb.Append('\n');
		foreach (Transform child in t)
			if (child.gameObject.activeSelf)
				Print(child, depth + 1, sb);
	}
}
