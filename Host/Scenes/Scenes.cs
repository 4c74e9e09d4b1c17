using System;
using StandIn;
using UnityEngine;

/// <summary>
/// The scenes, built in code when the game loads them (in build order: Application.loadedLevel is the index), with
/// only the objects their scripts look up or are handed, and placeholder art.
/// </summary>
public static partial class Scenes
{
	public static readonly string[] Order = { "Preloader", "MainMenu", "LevelSelect", "Game", "Comics", "generator" };

	public static void Register()
	{
		Engine.Scenes.Clear();
		foreach (string name in Order)
		{
			var m = typeof(Scenes).GetMethod(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
			Action build = m != null ? (Action)Delegate.CreateDelegate(typeof(Action), m) : Missing(name);
			Engine.Scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build));
		}
	}

	static Action Missing(string name)
	{
		return () => Debug.LogError("Scene '" + name + "' is not built by this host yet.");
	}

	/// <summary>The main camera: orthographic, 100 screen pixels to a world unit.</summary>
	static Camera MainCamera()
	{
		var cam = Inspector.Node("Main Camera").AddComponent<Camera>();
		cam.gameObject.tag = "MainCamera";
		return cam;
	}

	/// <summary>The interface root with the window controller and the node that windows open under.</summary>
	static MenuController UIRoot(out Transform root)
	{
		root = Inspector.Node("UI Root").transform;
		var windows = Inspector.Node("Windows", root);
		var menu = Inspector.Node("MenuController", root).AddComponent<MenuController>();
		menu.parent = windows;
		return menu;
	}

	static AudioClip[] Clips(params string[] names)
	{
		return Array.ConvertAll(names, n => Inspector.Asset<AudioClip>(n));
	}
}
