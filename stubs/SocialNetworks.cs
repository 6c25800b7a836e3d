// Stand-in for the share plugin: logs the title and address that a phone's share sheet would get.
using UnityEngine;

public class SocialNetworks
{
	public static void ShareURL(string title, string url) => Engine.log.Add("share: " + title + " " + url);
}
