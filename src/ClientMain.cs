/*
 * Drives the client's lifetime through public Unity-style callbacks. Awake sets up the window,
 * logging, plugins and platform config, and Start runs Init, which initializes the managers in a
 * fixed order and then chooses between the tutorial and the login state. Update and FixedUpdate
 * forward each frame to the managers. State changes pass through ChangeGameState, which turns
 * gs_gameend into a delayed game-over animation. Exit saves options and progress, writes
 * statistics and reports a logout.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Client.Common;
using Client.GameMain;
using UnityEngine;
using Common;
using Utility.Export;
using Client.Logic;
using Client.Data;
using norleTia;
using norleTia.Platform;
using Client.UI;
using Client.Ad;
using norleTia.Audio;
using Client.Scene;
using Client.Act;
using Game.Data;

public class ClientMain : Singleton<ClientMain>
{
    private EnumGameModeType m_eGameModeType = EnumGameModeType.EnumGameMode_None;
    public EnumGameModeType GameMode { get { return m_eGameModeType; } }


    private IXLog m_log = XLog.GetLog<ClientMain>();

    /// <summary>
    /// 获取当前状态
    /// </summary>
    public EnumGameState EGameState { get { return GameStateManager.singleton.EGameState; } }


    /// <summary>
    /// 加载完默认全局资源, 并设置当前状态完成
    /// </summary>
    private void OnChangeStateLoadFinish(bool bSuccess)
    {
        // Tells the state manager that the current state has finished loading; the success flag is
        // not checked.
        GameStateManager.singleton.OnChangeStateLoadFinish();
    }

    /// <summary>
    /// 加载完所有全局资源
    /// </summary>
    /// <param name="bSuccess"></param>
    private void OnLoadAllResFinished(bool bSuccess)
    {
        // Only a successful load moves on; a failed one is logged and no state change is made.
        if (bSuccess)
        {
            // Until the tutorial is finished, startup goes into Tutorial mode instead of gs_login.
            if (!TutorialManager.singleton.IsTutorialFinished)
            {
                GameLogicManager.singleton.StartMode(EnumGameModeType.EnumGameMode_Tutorial);
            }
            else
            {
                GameStateManager.singleton.ChangeGameState(EnumGameState.gs_login);
            }
        }
        else
            m_log.Error("OnLoadAllResFinished() Error!");
    }


    //游戏结束 炫耀分数
    private IEnumerator DelayShowGameOver()
    {
        // Groups board nodes under the key of every AnimGameOver entry whose point has the node's
        // X and Y (Z is not compared); a node listed under several keys joins each of those
        // groups.
        var allNodesList = Singleton<SceneManager>.singleton.GetAllHexagonNodes();
        var nodeDict = new Dictionary<int, List<HexagonNode>>();
        
        foreach (var node in allNodesList)
        {
            foreach (KeyValuePair<int, List<CVector3>> pair in ConfigMgr.singleton.AnimGameOver)
            {
                foreach (CVector3 pos in pair.Value)
                {
                    if (pos.m_nX == node.Pos.m_nX && pos.m_nY == node.Pos.m_nY)
                    {
                        if (!nodeDict.ContainsKey(pair.Key))
                        {
                            nodeDict[pair.Key] = new List<HexagonNode>();
                        }
                        nodeDict[pair.Key].Add(node);
                    }
                }
            }
        }
        
        var yAxisList = new List<int>();
        foreach (KeyValuePair<int, List<HexagonNode>> pair in nodeDict)
        {
            yAxisList.Add(pair.Key);
        }

        // Groups play in ascending key order, e.g. keys {3, 1, 2} animate groups 1, 2, 3. With
        // three groups the sequence takes 0.5 + 3 × 0.1 + 0.8 = 1.6 seconds before the state
        // changes.
        yAxisList.Sort((l,r)=>l-r);

        // Music is turned down for the animation; nothing in this method raises it again.
        AudioManager.singleton.VolumeBgMusic = 0.1f;
        yield return new WaitForSeconds(.5f);
        foreach (int yAxis in yAxisList)
        {
            foreach (HexagonNode node in nodeDict[yAxis])
            {
                node.hexagonItem.PlayGameOverAni(false);
            }
            yield return new WaitForSeconds(.1f);
        }

        yield return new WaitForSeconds(.8f);
        // Calls GameStateManager directly, because routing through ChangeGameState would start
        // this coroutine again.
        GameStateManager.singleton.ChangeGameState(EnumGameState.gs_gameend);
    }

    public void FixedUpdate()
    {
        UIManager.singleton.FixedUpdate();
    }

    public void OnLevelWasLoaded(int level)
    {
        // Every level load frees unused assets and forces a full garbage collection before the new
        // level name is logged.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        m_log.Debug("OnLevelWasLoaded:" + Application.loadedLevelName );


        if (Application.loadedLevelName == "Login")
        {
        }
        else if (Application.loadedLevelName == "Demo_1")
        {
        }
    }

    public void LogCallback(string condition, string stackTrace, LogType type)
    {
        // Does nothing in the editor. Warnings and asserts are logged at error level, exceptions
        // at fatal level, and any other log type is dropped.
        if (Utility.Export.Logger.IsInEditor)
            return;
        switch (type)
        {
            case LogType.Log:
                m_log.Debug("[" + type.ToString() + "]" + condition + " " + stackTrace);
                break;
            case LogType.Warning:
                m_log.Error("[" + type.ToString() + "]" + condition + " " + stackTrace);
                break;
            case LogType.Assert:
                m_log.Error("[" + type.ToString() + "]" + condition + " " + stackTrace);
                break;
            case LogType.Error:
                m_log.Error("[" + type.ToString() + "]" + condition + " " + stackTrace);
                break;
            case LogType.Exception:
                m_log.Fatal("[" + type.ToString() + "]" + condition + " " + stackTrace);
                break;
        }

    }

    private void OnApplicationIsNotInEnginshDirCallBack(bool Result)
    {
        // Quits whatever result is passed in.
        Application.Quit();
    }

    public void Awake()
    {
        // On the Windows player the window is forced to a 405 × 720 portrait size instead of full
        // screen.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Screen.fullScreen = false;
            Screen.SetResolution(405, 720, false);
        }
        // XLog is set up before the first m_log call below.
        XLog.Init();
        m_log.Debug("=============Awake PluginToolWrapper====================");

        // A failed plugin init is only logged, and Awake still goes on to the platform config.
        if (false == PluginToolWrapper.singleton.Init())
        {
            m_log.Error("false == Awake.singleton.Init()");
        }
        else
        {
            m_log.Debug("PluginToolWrapper Init Success!");
        }
        PlatformConfig.singleton.Init();
    }

    public void Start()
    {
        Init();
    }

    public void Init()
    {
        // The resource manager is set up first, from the LocalResourceManager component on the
        // game entry object, before any other manager.
        UnityAssetEx.Export.ResourceManager.singleton.Init(UnityGameEntry.Instance.GetComponent("LocalResourceManager") as UnityAssetEx.Export.IResourceManager);

        UserOptions.Singleton.Init();

        ConfigMgr.singleton.Init();
        DataManager.singleton.Init();

        Singleton<CameraManager>.singleton.Init();
        Singleton<AudioManager>.singleton.Init();

        GameCenterManager.GetInstance().Init();

        GameSaveMgr.Singleton.Init();
        Client.Logic.GameMode.GameModeStepLimit.Singleton.Init();

        Singleton<ItemManager>.singleton.Init();
        Singleton<EnergyManager>.singleton.Init();
        Singleton<HexagonManager>.singleton.Init();
        HexagonItemPool.Init();
        BombletPoolManager.Init();

        Singleton<HexagonGizmoManager>.singleton.Init();
        Singleton<EffectPoolManager>.singleton.Init();
        Singleton<TutorialManager>.singleton.Init();
        Singleton<StatisticEvent>.singleton.Init();

        Singleton<AdManager>.singleton.Init();


        // Loading counts as done once every manager is initialized, so the tutorial-or-login
        // choice happens at the end of Init, followed by recording the first login time.
        OnLoadAllResFinished(true);
        UserOptions.Singleton.SetFirstLoginTime();
    }

    public void Update()
    {
        // One try block covers all managers, so an exception is logged as fatal and skips the rest
        // of that frame's updates; the next frame starts again from the first manager.
        try
        {
            Singleton<PluginToolWrapper>.singleton.Update();
            UIManager.singleton.Update();
            Singleton<InputManager>.singleton.Update();
            ActEventManager.singleton.Update();
            GameStateManager.singleton.Update();
            GameLogicManager.singleton.Update();
            AudioManager.singleton.Update();
            AdManager.singleton.Update();
        }
        catch (Exception e)
        {
            m_log.Fatal(e.ToString());
        }

    }


    public void ChangeGameState(EnumGameState eGameState)
    {
        try
        {
            // gs_gameend is not applied at once. The coroutine plays the row animation and then
            // switches state.
            if (eGameState.Equals(EnumGameState.gs_gameend))
            {
                // The coroutine runs on the game entry object, and the game-over flag below is set
                // at once, before the animation finishes.
                UnityGameEntry.Instance.StartCoroutine(DelayShowGameOver());
                if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Classic)
                {
                    // The game-over flag is set only in Classic mode.
                    UserOptions.Singleton.IsLastGameOver = true;
                }
            }
            else
                GameStateManager.singleton.ChangeGameState(eGameState);
        }
        catch (Exception e)
        {
            m_log.Fatal(e.ToString());
        }
    }



    /// <summary>
    /// Saves the data.
    /// </summary>
    public void SaveData()
    {
        //普通关卡 保存
        if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Classic
        && GameStateManager.singleton.EGameState == EnumGameState.gs_main)
        {
            // Progress is saved only in gs_main. Classic passes false as the second flag and the
            // step-limit mode passes true; any other mode or state saves nothing.
            GameSaveMgr.Singleton.SaveData(false, false);
        }

        //神话关卡 保存
        if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit
        && GameStateManager.singleton.EGameState == EnumGameState.gs_main)
        {
            GameSaveMgr.Singleton.SaveData(false, true);
        }
    }

    /// <summary>
    /// Saves user data and reports the logout.
    /// </summary>
    public void Exit()
    {
        // Options, game progress and statistics totals are all written before the UI is cleared
        // and the logout event is sent.
        UserOptions.Singleton.SaveUserConfig();
        SaveData();
        Singleton<StatisticEvent>.singleton.OnQuit();

        UIManager.singleton.Clear();

        // online_time is the local clock at exit, formatted as year-month-day with 24-hour time.
        var args = new Dictionary<string, object>
        {
            {"osdk_user_id",Singleton<PluginToolWrapper>.singleton.GetDeviceID()},
            {"online_time",DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss")},
            {"op_id",PlatformConfig.singleton.Opid }
        };
        Singleton<PluginToolWrapper>.singleton.BA("logout", args);
    }
}
