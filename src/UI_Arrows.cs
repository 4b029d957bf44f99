/*
 * Keeps go_JianTou next to the player on screen. Each frame it projects the player's world
 * position through the main camera, converts that screen point into go_bg's local space using the
 * UI camera, then offsets it.
 */
using TinaX;
using TinaX.UIKit;
using TinaX.XComponent;
using UnityEngine;
using UnityEngine.UI;

public class UI_Arrows : XUIBehaviour
{
    public RectTransform go_bg { get; set; }
    public Image go_JianTou { get; set; }

    private PlayerControllerBase PlayerController;

    private GameLogic gameLogic;

    public override void Start()
    {
        base.Start();
        gameLogic = XCore.GetMainInstance().GetService<IGameLogic>() as GameLogic;
        PlayerController = gameLogic.GetPlayerController();
        EnableUpdate();
    }


    public override void Update()
    {
        base.Update();
        if (PlayerController != null)
        {
            Vector2 _pos = Camera.main.WorldToScreenPoint(PlayerController.transform.position);
            Vector2 _uipos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(go_bg, _pos, UIKit.Instance.UICamera, out _uipos);
            // The offset is fixed: a player at local (100, 50) puts the image at (70, 250).
            go_JianTou.transform.localPosition = new Vector2(_uipos.x - 30f, _uipos.y + 200);
        }
    }
}
