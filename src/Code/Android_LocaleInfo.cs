/*
 * Returns a country code: a fixed "kr" in the editor, or otherwise a value asked once of a Java
 * class with the current activity and then cached.
 */
using System;
using UnityEngine;

public static class Android_LocaleInfo
{
    private static string localeContry = string.Empty;
    
    public static string GetContry()
    {
        if (Application.isEditor)
        {
            return "kr";
        }

        // A cached non-empty result skips the Java call; if the call threw or returned empty, the
        // empty string is returned and the next call tries again.
        if (string.IsNullOrEmpty(localeContry) == false)
        {
            return localeContry;
        }
        try{
            AndroidJavaClass localeInfoClass = new AndroidJavaClass("com.rabbit.localeInfo.LocaleInfo");
            using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using( AndroidJavaObject mActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity") )
                {
                    localeContry = localeInfoClass.CallStatic<string>("GetLocale_Contry", mActivity );
                }
            }
        } catch( Exception ex ) {
            Debug.LogException( ex );
        }
        return localeContry;
    }    
}
