/*
 * Runs the game flow across levels. Start wires four XEvent handlers and restores the saved unlock
 * level. SetGameLevelData loads the current level's effect object and then builds that level's
 * logic. The event handlers end, advance or replay a level. Shared progress lives in
 * GameManagerData, and the player controller and level logic sit in fields that the advance and
 * replay handlers destroy before switching the FSM to the Loading state.
 */
using TinaX;
using TinaX.Systems;
using TinaX.UIKit;
using TinaX.VFSKit;
using UnityEngine;

public class GameLogic : IGameLogic
{
    private GameManagerData _gameManagerData;
    /// <summary>
    /// Set only by the level logic's Init callback, so it stays null until the level reports its
    /// player; Next_Level and Angain_Level call Destroy on it and need that callback to have run.
    /// </summary>
    private PlayerControllerBase _PlayerController;
    private GameLevelLogicBase GameLevelLogic;
    private AdsManager adsManager;

    private IEventTicket GameOverEvent;
    private IEventTicket NextLevelEvent;
    private IEventTicket AngainLevelEvent;
    private IEventTicket StopGameEvent;
    /// <summary>
    /// Reset to true by each SetGameLevelData; while false, Level_GameOver still stops the level
    /// and closes its screens but neither opens ui_over nor unlocks a level.
    /// </summary>
    public bool isNextGame = true;


    public AdsManager GetAdsManager()
    {
        return adsManager;
    }
    public GameManagerData GetGameData()
    {
        return _gameManagerData;
    }
    public PlayerControllerBase GetPlayerController()
    {
        return _PlayerController;
    }
    public GameLevelLogicBase GetGameLevelLogicBase()
    {
        return GameLevelLogic;
    }

    public void Start()
    {
        GameOverEvent = XEvent.Register(EventID.GameLogic.Level_GameOver, Level_GameOver,EventID.GameLogic.Group);
        NextLevelEvent = XEvent.Register(EventID.GameLogic.NextLevel, Next_Level, EventID.GameLogic.Group);
        AngainLevelEvent = XEvent.Register(EventID.GameLogic.AngainLevel, Angain_Level, EventID.GameLogic.Group);
        StopGameEvent = XEvent.Register(EventID.GameLogic.StopGame, StopGame, EventID.GameLogic.Group);
        _gameManagerData = new GameManagerData();
         adsManager = new GameObject("AdsManager").AddComponent<AdsManager>();
        // Without the HasGameLevel key the unlock level keeps the GameManagerData default of 1.
        if (PlayerPrefs.HasKey("HasGameLevel"))
        {
            _gameManagerData.HasLevelIndex = PlayerPrefs.GetInt("HasGameLevel");
        }
    }

    public void SetGameLevelData()
    {
        this.isNextGame = true;
        // The effect is chosen by the current LevelIndex; everything after it, including building
        // the level logic, happens only once the load callback runs.
        VFS.I.LoadAsync<GameObject>(Constant.Path.GetLevelEffect(_gameManagerData.LevelIndex.ToString()),(GameObject obj, TinaX.VFSKit.Exceptions.VFSException err) =>
        {
            var effect = GameObject.Instantiate(obj);
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
            // Naming example: LevelIndex 3 gives a GameObject named Level3.
            effect.name = "Level"+_gameManagerData.LevelIndex;

            XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Main", new UI_Main(), false);
            // Builds the per-level logic; the arrows screen opens later, from that logic's Init
            // callback.
            GameLevelData();
        });
    }
    public void EnterLevelGame()
    {
    }
    private void GameLevelData()
    {
        // Each of levels 1 to 8 gets its own Level_GameLogic component on a new GameObject named
        // GameManager, and every Init callback stores the reported player and opens ui_Arrows. Any
        // other LevelIndex creates nothing and leaves GameLevelLogic as it was.
        switch(_gameManagerData.LevelIndex)
        {
            case 1:
                GameLevelLogic = new GameObject("GameManager").AddComponent<Level_GameLogic_1>();
                ((Level_GameLogic_1)GameLevelLogic).Init((PlayerControllerBase player) =>
                {
                    _PlayerController = player;
                    XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Arrows", new UI_Arrows());
                });
                break;
            case 2:
                GameLevelLogic = new GameObject("GameManager").AddComponent<Level_GameLogic_2>();
                ((Level_GameLogic_2)GameLevelLogic).Init((PlayerControllerBase player) =>
                {
                    _PlayerController = player;
                    XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Arrows", new UI_Arrows());
                });
                break;
            case 3:
                GameLevelLogic = new GameObject("GameManager").AddComponent<Level_GameLogic_3>();
                ((Level_GameLogic_3)GameLevelLogic).Init((PlayerControllerBase player) =>
                {
                    _PlayerController = player;
                    XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Arrows", new UI_Arrows());
                });
                break;
            case 4:
                GameLevelLogic = new GameObject("GameManager").AddComponent<Level_GameLogic_4>();
                ((Level_GameLogic_4)GameLevelLogic).Init((PlayerControllerBase player) =>
                {
                    _PlayerController = player;
                    XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Arrows", new UI_Arrows());
                });
                break;
            case 5:
                GameLevelLogic = new GameObject("GameManager").AddComponent<Level_GameLogic_5>();
                ((Level_GameLogic_5)GameLevelLogic).Init((PlayerControllerBase player) =>
                {
                    _PlayerController = player;
                    XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Arrows", new UI_Arrows());
                });
                break;
            case 6:
                GameLevelLogic = new GameObject("GameManager").AddComponent<Level_GameLogic_6>();
                ((Level_GameLogic_6)GameLevelLogic).Init((PlayerControllerBase player) =>
                {
                    _PlayerController = player;
                    XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Arrows", new UI_Arrows());
                });
                break;
            case 7:
                GameLevelLogic = new GameObject("GameManager").AddComponent<Level_GameLogic_7>();
                ((Level_GameLogic_7)GameLevelLogic).Init((PlayerControllerBase player) =>
                {
                    _PlayerController = player;
                    XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Arrows", new UI_Arrows());
                });
                break;
            case 8:
                GameLevelLogic = new GameObject("GameManager").AddComponent<Level_GameLogic_8>();
                ((Level_GameLogic_8)GameLevelLogic).Init((PlayerControllerBase player) =>
                {
                    _PlayerController = player;
                    XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_Arrows", new UI_Arrows());
                });
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="parm"></param>
    private void Level_GameOver(object parm)
    {
        // parm must be a boxed bool, since it is unboxed twice below; a true value also unlocks
        // the next level. The level logic is stopped and the five in-level screens closed whatever
        // isNextGame holds.
        Debug.Log("当前关卡结束");
        GameLevelLogic.StopGame();
        XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_JoyStick");
        XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_Game");
        XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_Arrows");
        XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_Task");
        XCore.GetMainInstance().GetService<IUIKit>().CloseUI("ui_talkDialog");

        if (isNextGame)
        {
            // The same bool is passed on as data to the over screen.
            XCore.GetMainInstance().GetService<IUIKit>().OpenUIAsync("ui_over", new UI_Over(),(bool)parm);

            if ((bool)parm)
            {
                //当前关卡结束，得到新的开放关卡
                _gameManagerData.HasLevelIndex = Mathf.Max(_gameManagerData.HasLevelIndex, _gameManagerData.LevelIndex + 1);
                // Written to PlayerPrefs at once, so this is the value Start reads back next
                // session; example: winning level 2 with HasLevelIndex 2 stores 3 under HasGameLevel,
                // while winning an earlier level again leaves it.
                PlayerPrefs.SetInt("HasGameLevel", _gameManagerData.HasLevelIndex);
            }
        }
    }
    /// <summary>
    /// 进入下一关
    /// </summary>
    private void Next_Level(object parm)
    {
        // The old player and level logic are torn down before any index changes or the switch to
        // Loading.
        _PlayerController.Destroy();
        GameLevelLogic.LogicDestroy();

        _gameManagerData.LevelIndex += 1;
        // The level moved to is unlocked; a win has already unlocked it, the ad reward after a loss
        // unlocks it here.
        _gameManagerData.HasLevelIndex = Mathf.Max(_gameManagerData.HasLevelIndex, _gameManagerData.LevelIndex);
        PlayerPrefs.SetInt("HasGameLevel", _gameManagerData.HasLevelIndex);
        // Wraps after the last level: with MaxLevelIndex 8, finishing level 8 takes LevelIndex to
        // 9, which resets to 1. HasLevelIndex is not wrapped.
        if (_gameManagerData.LevelIndex > _gameManagerData.MaxLevelIndex)
        {
            //通关后重新开始
            _gameManagerData.LevelIndex = 1;
        }

        XCore.GetMainInstance().GetService<IFsmGameManager>().ChangeState("Loading");
    }
    
    private void StopGame(object parm)
    {
        
    }
    /// <summary>
    /// 重新玩
    /// </summary>
    /// <param name="parm"></param>
    private void Angain_Level(object parm)
    {
        // Unlike Next_Level, both level indices are left unchanged, so Loading is entered with the
        // same level selected.
        _PlayerController.Destroy();
        GameLevelLogic.LogicDestroy();

        XCore.GetMainInstance().GetService<IFsmGameManager>().ChangeState("Loading");
        XCore.GetMainInstance().GetService<TinaX.UIKit.IUIKit>().CloseUI("ui_Arrows");
    }

    public void Continue()
    {
    }

    public void Stop()
    {
    }

    public void End()
    {
    }

}
