/*
 * Lets the player pick one of eight levels. Awake collects the eight buttons in order and gives
 * each one a click handler with its 1-based level number. OnEnable shows a lock marker, the
 * button's first child, on every level above the game data's HasLevelIndex. A click on an unlocked
 * level stores it as LevelIndex, closes this screen and raises Level_GameOver and AngainLevel in
 * the GameLogic group.
 */
using System.Collections.Generic;
using TinaX;
using TinaX.UIKit;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UISelectLevel的C#脚本实装
/// </summary>
public class UI_SelectLevel : XUIBehaviour
{
    [Inject] public IUIKit _UIKit { get; set; }
    GameLogic gameLogic;
    
    /// <summary>
    /// Buttons are kept in level order, so entry i belongs to level i+1. The list is filled only in
    /// Awake, which must run before OnEnable reads it.
    /// </summary>
    private List<Button> btn_list = new List<Button>();
    
    public Button btn_level1{get;set;}
    public Button btn_level2{get;set;}
    public Button btn_level3{get;set;}
    public Button btn_level4{get;set;}
    public Button btn_level5{get;set;}
    public Button btn_level6{get;set;}
    public Button btn_level7{get;set;}
    public Button btn_level8{get;set;}
    public override void Awake()
    {
        gameLogic = (GameLogic)TinaX.XCore.GetMainInstance().GetService<IGameLogic>();
        btn_list.Add(btn_level1);
        btn_list.Add(btn_level2);
        btn_list.Add(btn_level3);
        btn_list.Add(btn_level4);
        btn_list.Add(btn_level5);
        btn_list.Add(btn_level6);
        btn_list.Add(btn_level7);
        btn_list.Add(btn_level8);
        btn_level1.onClick.AddListener(()=> { 
            SelectLevelClick(1); 
        });
        btn_level2.onClick.AddListener(()=> { 
            SelectLevelClick(2); 
        });
        btn_level3.onClick.AddListener(()=> { 
            SelectLevelClick(3); 
        });
        btn_level4.onClick.AddListener(()=> { 
            SelectLevelClick(4); 
        });
        btn_level5.onClick.AddListener(()=> { 
            SelectLevelClick(5); 
        });
        btn_level6.onClick.AddListener(()=> { 
            SelectLevelClick(6); 
        });
        btn_level7.onClick.AddListener(()=> { 
            SelectLevelClick(7); 
        });
        btn_level8.onClick.AddListener(()=> { 
            SelectLevelClick(8); 
        });
    }
    public override void OnEnable()
    {
        base.OnEnable();
        for (int i = 0; i < btn_list.Count; i++)
        {
            // For example, with HasLevelIndex 3, i=3 gives level 4 > 3, so buttons 4 to 8 show
            // their first child and buttons 1 to 3 hide it. Each button needs at least one child
            // for GetChild(0) to succeed.
            btn_list[i].transform.GetChild(0).gameObject.SetActive(i+1 > gameLogic.GetGameData().HasLevelIndex);
        }
        SDK.OnShowAd(0,0);
    }
    public override void OnDisable()
    {
        base.OnDisable();
    }
    private void SelectLevelClick(int index)
    {
        // A level above HasLevelIndex only logs and returns, leaving LevelIndex and the screen
        // unchanged.
        if (index > gameLogic.GetGameData().HasLevelIndex)
        {
            Debug.Log("todo:OpenAds");
            return;
        }
        gameLogic.GetGameData().LevelIndex = index;
        this.Close();
        // The flag is set before the two events are raised, so any handler that reads it during
        // those calls sees false.
        gameLogic.isNextGame = false;
        XEvent.Call(EventID.GameLogic.Level_GameOver, false,EventID.GameLogic.Group);
        XEvent.Call(EventID.GameLogic.AngainLevel, false, EventID.GameLogic.Group);
        
    }
   
}
