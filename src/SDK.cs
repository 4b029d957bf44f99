/*
 * Static bridge from game code to the Android activity. Each call first fetches the current
 * activity through UnityPlayer, once, and then, only on Android, invokes a static method of the
 * given name on the activity's Java class. An exception from the Java side, or from a null
 * activity, is caught and logged, so a failed call returns normally. On other platforms the calls
 * only log.
 */
using System;
using UnityEngine;

public class SDK : MonoBehaviour
{
    public static SDK sdk;
    private static AndroidJavaClass unityClass;
    /// <summary>
    /// Cached across calls once GetSdk succeeds; GetSdk tries again on every call while it stays
    /// null.
    /// </summary>
    private static AndroidJavaObject currActivity;

    public static void QuiteGame()
    {
        GetSdk();
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // Only showVideo passes an argument, so each Java method must be static, take no
                // arguments, and be named exactly as these strings.
                currActivity.CallStatic("QuiteGame");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public static void OnShowAd(int type,int position)
    {
        GetSdk();
        Debug.Log("callAndroid----------showAd " + type);
        // Logs the current platform beside the Android value, which shows in the log whether the
        // branch below runs.
        Debug.Log("callAndroid  3   " + Application.platform + "4   " + RuntimePlatform.Android);
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // Type 0 calls showBanner, 1 calls showChaPing, and 2 calls showVideo with
                // position passed on. Any other type does nothing, and position is ignored for 0
                // and 1.
                if (type == 0)
                {
                    Debug.Log("callAndroid------显示banner");
                    currActivity.CallStatic("showBanner");
                }
                else if (type == 1)
                {
                    Debug.Log("callAndroid--------显示插屏");
                    currActivity.CallStatic("showChaPing");
                }
                else if (type == 2)
                {
                    Debug.Log("callAndroid--------显示视频"+position);
                    currActivity.CallStatic("showVideo",position);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public static void HideBanner()
    {
        GetSdk();
        Debug.Log("callAndroid----------HideBanner ");
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.CallStatic("hideBanner");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public static void showVivoIcon()
    {
        GetSdk();
        Debug.Log("callAndroid----------showVivoIcon ");
        Debug.Log("callAndroid  1   " + Application.platform + "2   " + RuntimePlatform.Android);
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                Debug.Log("callAndroid--------icon显示");
                currActivity.CallStatic("showVivoIcon");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public static void hideVivoIcon()
    {
        GetSdk();
        Debug.Log("callAndroid----------hideVivoIcon ");
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                Debug.Log("callAndroid--------icon隐藏");
                currActivity.CallStatic("hideVivoIcon");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public static void oppoXiuxian()
    {
        GetSdk();
        Debug.Log("callAndroid----------oppoXiuxian ");
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                currActivity.CallStatic("oppoXiuxian");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public static void GetSdk()
    {
        // Outside Android the handles stay null, so each caller checks the platform again before
        // using them; on Android they are made once and kept.
        if (Application.platform == RuntimePlatform.Android && currActivity == null)
        {
            try
            {
                // UnityPlayer.currentActivity is the static field through which Unity exposes the
                // running Android activity.
                unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }


    /// <summary>
    /// The argument a is only logged; every value calls the same clickYinsiXieYi method.
    /// </summary>
    public static void BtnSwitch(int a)
    {
        GetSdk();
        Debug.Log("callAndroid----------BtnSwitch " + a);
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                Debug.Log("callAndroid--------显示隐私协议");
                currActivity.CallStatic("clickYinsiXieYi");
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }
}
