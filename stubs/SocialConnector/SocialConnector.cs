// Stands in for the SocialConnector share plug-in: prints what would be shared.
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text)
	{
		Share(text, "", "");
	}

	public static void Share(string text, string url, string textureUrl)
	{
		Engine.Print("SocialConnector.Share text=\"" + text.Replace("\n", "\\n") + "\" url=\"" + url + "\" image=\"" + textureUrl + "\"");
	}
}
