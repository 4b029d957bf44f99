/*
 * Loading bar that fills img_slider over two seconds, then stops updating and switches the state
 * machine to "PlayGame". Start also makes SDK calls.
 */
using TinaX;
using TinaX.UIKit;
using TinaX.XComponent;
using UnityEngine;
using UnityEngine.UI;

public class UI_Loading : XUIBehaviour
{
    float maxtime = 2f;
    [Inject]
    public IUIKit _UIKit { get; set; }
    public Image img_slider { get; set; }
    private float _time;

    public override void Start()
    {
        base.Start();
        EnableUpdate();
        SDK.OnShowAd(0, 0);
        SDK.showVivoIcon();
    }
    public override void Update()
    {
        base.Update();
        _time += Time.deltaTime;
        img_slider.fillAmount = _time / maxtime;
        // For example, after 1 s the bar reads 0.5, and the state changes on the frame _time
        // reaches 2.
        if (_time >= maxtime)
        {
            EnableUpdate(false);
            XCore.GetMainInstance().GetService<IFsmGameManager>().ChangeState("PlayGame");
        }
    }
}
