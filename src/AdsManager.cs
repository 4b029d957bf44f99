/*
 * Keeps its GameObject alive across scene loads, while the static open and callback methods only
 * write a log message.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public void Start()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
    }
    public static void Open_Ads()
    {
        Debug.Log("todo:打开广告");
    }

    public static void Ads_CallBack()
    {
        Debug.Log("todo:广告回调当前开启关卡：gameLogic.GetGameData().HasLevelIndex");
    }

}
