/*
 * Countdown panel. OnOpenUIMessage shows bank and starts counting down from maxtime. Update
 * displays whole seconds left; once time drops below zero, it resets the timer, hides bank and
 * invokes the optional callback with true. Disabling stops updates and drops the callback.
 */
using System;
using TinaX;
using TinaX.UIKit;
using TinaX.UIKit.Attributes;
using TinaX.XComponent;
using UnityEngine;
using UnityEngine.UI;

public class UI_CD : XUIBehaviour
{
    [Inject]
    public IUIKit _UIKit { get; set; }

    public Transform bank { get; set; }
    public Text txt_time { get; set; }
    float MaxTime;
    float time;
    Action<bool> Level5_CallBack;
    public override void Start()
    {
        base.Start();
        EnableUpdate();
    }
    public void OnOpenUIMessage(float maxtime,Action<bool> action = null)
    {
        bank.gameObject.SetActive(true);
        MaxTime = maxtime;
        time = MaxTime;
        Level5_CallBack = action;
    }
    public void OnCloseUIMessage(bool isshow)
    {
        bank.gameObject.SetActive(isshow);
    }
    public override void Update()
    {
        base.Update();
        if (MaxTime > 0)
        {
            // The cast truncates, so 2.7 s shows as 2, and 0 shows until time turns negative.
            txt_time.text = ((int)time).ToString();
            time -= Time.deltaTime;
        }

        // Setting MaxTime and time to 0 keeps this branch from firing again, so the callback runs
        // once per countdown.
        if (time < 0)
        {
            MaxTime = 0;
            time = 0;
            bank.gameObject.SetActive(false);
            if (Level5_CallBack != null)
            {
                Level5_CallBack(true);
            }
        }
    }
    public override void OnDisable()
    {
        base.OnDisable();
        EnableUpdate(false);
        Level5_CallBack=null;
    }
}
