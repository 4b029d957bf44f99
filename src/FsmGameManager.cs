/*
 * Switches between named game states; FsmGameFactory creates each state on first use and a
 * dictionary keeps it for later switches. ChangeState calls OnLeave on the current state and
 * unloads unused VFS assets. Next it calls OnInit, only for a newly created state, and then
 * OnEnter with the caller's parameters. Last, it calls OnDestory on the old state. FsmGameState
 * fixes the four hooks that every state implements.
 */
using System.Collections.Generic;
using TinaX.FsmKit;
using TinaX.VFSKit;
using UnityEngine;

public class FsmGameManager : IFsmGameManager
{
    readonly private FsmGameFactory mCreator = new FsmGameFactory();
    readonly private Dictionary<string, FsmGameState> mDictState = new Dictionary<string, FsmGameState>();
    /// <summary>
    /// Starts empty, so the first ChangeState finds no current state and skips both OnLeave and
    /// OnDestory.
    /// </summary>
    string mCurrentStateName = "";

    public void ChangeState(string _nextName, params object[] _parameters)
    {

        //获取当前状态
        if (mDictState.TryGetValue(mCurrentStateName, out FsmGameState curState))
        {
            curState.OnLeave();
            // Runs after OnLeave, so anything the leaving state released there is already unused
            // when the unload happens.
            VFS.I.UnloadUnusedAssets();
        }

        //取下一个状态
        if (!mDictState.TryGetValue(_nextName, out FsmGameState nextState))
        {
            nextState = mCreator.Create(_nextName);
            mDictState.Add(_nextName, nextState);
            // OnInit runs once per state object, just before its first OnEnter.
            nextState.OnInit();
        }

        mCurrentStateName = _nextName;
        nextState.OnEnter(_parameters);

        //清理上一个状态
        if (curState != null)
        {
            // The old state stays in mDictState, so a later switch back calls OnEnter on it
            // without OnInit. Changing to the current name leaves, re-enters and then destroys
            // that same object.
            curState.OnDestory();
        }
    }
}

public class FsmGameFactory {
    public const string StateName_Launch = "Launch";
    public const string StateName_Update = "Update";
    public const string StateName_PreLoad = "PreLoad";
    public const string StateName_Login = "Login";
    public const string StateName_MainMenu = "MainMenu";
    public const string StateName_Loading = "Loading";
    public const string StateName_PlayGame = "PlayGame";
    public const string StateName_Debug_Entity = "Debug_Entity";

    public FsmGameState Create(string _name)
    {
        return CreateByApp(_name);
    }

    public FsmGameState CreateByApp(string _name)
    {
        FsmGameState state;
        switch (_name)
        {
            case StateName_Launch:
                state = new FsmGState_Launch();
                break;
            case StateName_Update:
                state = new FsmGState_Update();
                break;
            case StateName_PreLoad:
                state = new FsmGState_PreLoad();
                break;
            case StateName_Login:
                
                state = new FsmGState_Login();
                break;
            case StateName_MainMenu:
                
                state = new FsmGState_MainMenu();
                break;
            case StateName_Loading:
                state = new FsmGState_Loading();
                break;
            case StateName_PlayGame:
                state = new FsmGState_PlayGame();
                break;
          
            // Any other name, including one that differs only in letter case, logs an error and
            // returns null.
            default:
                Debug.LogError("不存在的游戏状态机（FsmGameState）：" + _name);
                return null;
        }
        return state;
    }
}

public abstract class FsmGameState
{
    public abstract void OnInit();

    public abstract void OnEnter(params object[] _parameters);

    public abstract void OnLeave();

    public abstract void OnDestory();
}
