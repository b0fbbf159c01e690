using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pieces the game's scenes and prefabs are made of, as the scripts look them up (child names,
/// components), for the host's scenes and the tests.
/// </summary>
public static class Prefabs
{
	/// <summary>A new inactive object, under parent when one is given.</summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		else go.SetActive(false);
		return go;
	}

	/// <summary>An object holding a TextMesh with that text.</summary>
	public static TextMesh Text(string name, string text, GameObject parent)
	{
		TextMesh mesh = Make(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>A SoundObject with its AudioSource.</summary>
	public static SoundObject Sound(string name, SoundType type, GameObject parent, bool loop = false)
	{
		GameObject go = Make(name, parent);
		AudioSource source = go.AddComponent<AudioSource>();
		source.loop = loop;
		source.clip = new AudioClip { length = 1f };
		SoundObject sound = go.AddComponent<SoundObject>();
		sound.soundType = type;
		return sound;
	}

	/// <summary>A "press (button) to" prompt with its texts and icons.</summary>
	public static PressActionText PressText(string name, GameObject parent)
	{
		GameObject prompt = Make(name, parent);
		foreach (string part in new[] { "StartOfText", "EndOfText", "XboxIcon", "KeyboardIcon" }) Make(part, prompt);
		return prompt.AddComponent<PressActionText>();
	}

	/// <summary>The on-screen "press (button) to (action)" display.</summary>
	public static PressActionDisplay ActionDisplay(string name, GameObject parent = null)
	{
		GameObject go = Make(name, parent);
		PressActionDisplay display = go.AddComponent<PressActionDisplay>();
		display.actionButtonPrompt = PressText("ActionButton", go);
		display.doorButtonPrompt = PressText("DoorButton", go);
		display.actionText = Text("ActionText", "", go);
		return display;
	}

	/// <summary>A menu with a button, labelled by a TextMesh, for each label.</summary>
	public static T Menu<T, TButton>(string name, GameObject parent, params string[] labels) where T : Menu where TButton : MenuButton
	{
		GameObject root = Make(name, parent);
		T menu = root.AddComponent<T>();
		menu.menuButtons = new List<MenuButton>();
		foreach (string label in labels)
		{
			GameObject button = Make(label, root);
			menu.menuButtons.Add(button.AddComponent<TButton>());
			Text("Label", label, button);
		}
		return menu;
	}
}
