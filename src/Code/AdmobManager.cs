/*
 * Forwards ad commands to a Java class through Unity's Android bridge: the instance property finds
 * the scene's component and runs Init, which builds the Java class once and passes it the current
 * activity. HideAds, ShowAds and ShowFullAds need Init to have run, because they call the static
 * class it creates.
 */
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
    private static AdmobManager s_Instance = null;

    public static AdmobManager instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(AdmobManager)) as AdmobManager;
                s_Instance.Init();
            }
            
            return s_Instance;
        }
    }

    private string messageLog = string.Empty;
    
    private static AndroidJavaClass admobJavaClass;

    private static bool bInit = false;


    public void Init()
    {
        s_Instance = this;
        // bInit is static, so later Init calls only reassign the singleton and skip the Java
        // setup.
        if( bInit ) return;
        bInit = true;
        admobJavaClass = new AndroidJavaClass("com.rabbit.admob.AdmobManager");
        using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject mActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                admobJavaClass.CallStatic("Init", mActivity, "YOUR_ADMOB_PUBLISHER_ID");
            }
        }
        
    }
    

    public void HideAds()
    {
        admobJavaClass.CallStatic("HideAds");
    }

    public void ShowAds()
    {
        admobJavaClass.CallStatic("ShowAds");
    }

    public void ShowFullAds()
    {
        admobJavaClass.CallStatic("ShowFullAds");
    }

    public void Log(string msg)
    {
        messageLog = msg;
    }

    public void OnGUI()
    {
    }
    
}
