// Stand-in for the Facebook plug-in (FacebookUtil, FacebookManager; not served): never signed in, dialogs are logged and their callbacks never run.
using System;
using UnityEngine;

public static class FacebookUtil
{
	public const string pageUrl = "https://www.facebook.com/DragonKnightsGame";

	public static void Init()
	{
		Debug.Log("FacebookUtil.Init: no Facebook here");
	}

	public static bool IsFacebookLogin()
	{
		return false;
	}

	public static void ShowFacebookLoginDialog()
	{
		Debug.Log("FacebookUtil.ShowFacebookLoginDialog: refused, no Facebook here");
	}

	public static void ShowFacebookRequestDialog(string title, string message, Action<string> onDone)
	{
		Debug.Log("FacebookUtil.ShowFacebookRequestDialog " + title + ": not signed in");
	}

	public static void PostWall(string message, Action onDone)
	{
		Debug.Log("FacebookUtil.PostWall " + message + ": not signed in");
	}

	public static void Like()
	{
		Application.OpenURL(pageUrl);
	}
}

public static class FacebookManager
{
#pragma warning disable 0067	// no dialog ever completes
	public static event Action dialogCompletedEvent;
#pragma warning restore 0067
}
