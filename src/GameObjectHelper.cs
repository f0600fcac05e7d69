/*
 * Destroys every active GameObject that carries the given tag.
 */
using UnityEngine;

/// <summary>
/// GameObjectHelper.
/// GameObject関連のヘルパークラス
/// </summary>
public class GameObjectHelper : ScriptableObject
{
	/// <summary>
	/// Destroies the by tag.
	/// 指定したTagのObjectを削除する。
	/// </summary>
	/// <param name="tagName">Tag name.</param>
	public static void DestroyByTag(string tagName)
	{
		GameObject[] list = GameObject.FindGameObjectsWithTag(tagName);
		foreach (GameObject obj in list) {
			// Destroy takes effect at the end of the frame, so the objects still exist until then.
			GameObject.Destroy(obj);
		}
	}
}
