// Stands in for the plug-ins' native side answering on a later frame (shared by the plug-in stand-ins).
using System;
using System.Collections;
using UnityEngine;

internal class PluginLater : MonoBehaviour
{
	static PluginLater host;

	public static PluginLater Run(IEnumerator steps)
	{
		if (host == null) {
			GameObject go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			host = go.AddComponent<PluginLater>();
		}
		host.StartCoroutine(steps);
		return host;
	}

	public static PluginLater Next(Action action)
	{
		return Run(Wait(action));
	}

	static IEnumerator Wait(Action action)
	{
		yield return null;
		action();
	}
}
