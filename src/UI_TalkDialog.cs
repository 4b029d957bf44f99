/*
 * Shows a speech bubble over a point in the world. The opening message supplies a world position
 * and a quip index. The bubble is placed over that point on the UI canvas, and its text is typed
 * out over 1.5 seconds. When typing finishes, the bubble hides itself, and each opening restarts
 * the typing from empty text.
 */
using TinaX.UIKit;
using UnityEngine;
using DG.Tweening;
using TinaX;
using UnityEngine.UI;

public class UI_TalkDialog : XUIBehaviour
{
    /// <summary>
    /// World position taken from the opening message and used only for placing the bubble at the
    /// end of OnOpenUIMessage.
    /// </summary>
    private Vector3 Pos;
    private string msgstr;

    [InjectAttribute]
    public IUIKit _UIKit { get; set; }
    public RectTransform bg { get; set; }
    public Transform dialog { get; set; }
    public Text txt { get; set; }

    public void OnOpenUIMessage(params object[] msgParams)
    {
        // Cleared first because DOText tweens from the current text to the target, so the quip is
        // typed from nothing rather than continuing from the previous one.
        txt.text = "";

        dialog.gameObject.SetActive(true);
        // msgParams[0] must be a boxed Vector3 and msgParams[1] a boxed int, otherwise these casts
        // throw.
        Pos = (Vector3)msgParams[0];
        int index = (int)msgParams[1];
        string str = "";
        // An index outside 0 to 13 leaves str empty, so the bubble stays blank for 1.5 seconds and
        // then hides. Indexes 0, 5, 9 and 13 share one line, as do 2 and 12.
        switch (index)
        {
            case 0:
                str = "上班还摸鱼，扣你工资";
                break;
            case 1:
                str = "好想跟前台小美聊天啊！";
                break;
            case 2:
                str = "干滴不错！";
                break;
            case 3:
                str = "又迟到了，千万别被抓到！";
                break;
            case 4:
                str = "人到中年不得已....";
                break;
            case 5:
                str = "上班还摸鱼，扣你工资";
                break;
            case 6:
                str = "我的咖啡o(╥﹏╥)o";
                break;
            case 7:
                str = "干饭！干饭！我要干饭！";
                break;
            case 8:
                str = "干饭人的事，不算是偷吃！";
                break;
            case 9:
                str = "上班还摸鱼，扣你工资";
                break;
            case 10:
                str = "三点几嚟,饮茶先啦";
                break;
            case 11:
                str = "大家晚上加班！";
                break;
            case 12:
                str = "干滴不错！";
                break;
            case 13:
                str = "上班还摸鱼，扣你工资";
                break;
        }
        txt.DOKill();
        txt.DOText(str, 1.5f, true).OnComplete(() =>
        {
            dialog.gameObject.SetActive(false);
        });


        // The world point becomes a screen point through the main camera, then a local point in bg
        // through the UI camera. The bubble is offset 50 right and 100 up from it, so a local
        // point of (200, -40) gives (250, 60).
        Vector2 hitPos = Camera.main.WorldToScreenPoint(Pos);
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(bg, hitPos, UIKit.Instance.UICamera, out localPos);

        dialog.transform.localPosition = new Vector2(localPos.x + 50, localPos.y + 100);
    }
}
