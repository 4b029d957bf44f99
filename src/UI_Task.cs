/*
 * Task panel that, on start, reads the current level from the game logic service and shows that
 * level's goal image, one of eight. The close button opens the game screen and closes this panel.
 * Disabling the panel hides all eight images again, so nothing is left showing from an earlier
 * level.
 */
using TinaX.UIKit;
using UnityEngine;
using UnityEngine.UI;
using TinaX;

public class UI_Task : XUIBehaviour
{
    GameManagerData managerData;

    [InjectAttribute]
    public IUIKit _UIKit { get; set; }
    public Button btn_close { get; set; }
    public Image img_1 { get; set; }
    public Image img_2 { get; set; }
    public Image img_3 { get; set; }
    public Image img_4 { get; set; }
    public Image img_5 { get; set; }
    public Image img_6 { get; set; }
    public Image img_7 { get; set; }
    public Image img_8 { get; set; }


    public override void Start()
    {
        base.Start();
        // The service is cast to the concrete GameLogic, so any other IGameLogic implementation
        // would throw InvalidCastException here.
        var gamelogic = (GameLogic)XCore.GetMainInstance().GetService<IGameLogic>();
        managerData = gamelogic.GetGameData();
        // Levels 1 to 8 each map to one image; any other index, including 0, leaves every image
        // hidden.
        switch (managerData.LevelIndex)
        {
            case 1:
                img_1.gameObject.SetActive(true);
                break;
            case 2:
                img_2.gameObject.SetActive(true);
                break;

            case 3:
                img_3.gameObject.SetActive(true);
                break;

            case 4:
                img_4.gameObject.SetActive(true);
                break;

            case 5:
                img_5.gameObject.SetActive(true);
                break;

            case 6:
                img_6.gameObject.SetActive(true);
                break;

            case 7:
                img_7.gameObject.SetActive(true);
                break;
            case 8:
                img_8.gameObject.SetActive(true);
                break;
        
        }

        // The listener is added in Start, so it is registered once per component. It requests the
        // game screen asynchronously and closes this panel at once, without waiting for that
        // screen to open.
        btn_close.onClick.AddListener(delegate {
            XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Game", new UI_Game());
            Close();
        });
    
    
    }
    public override void OnDisable()
    {
        base.OnDisable();
        img_1.gameObject.SetActive(false);
        img_2.gameObject.SetActive(false);
        img_3.gameObject.SetActive(false);
        img_4.gameObject.SetActive(false);
        img_5.gameObject.SetActive(false);
        img_6.gameObject.SetActive(false);
        img_7.gameObject.SetActive(false);
        img_8.gameObject.SetActive(false);
    }
}
