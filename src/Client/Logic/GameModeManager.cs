/*
 * Selects and drives the current game mode. GameModeBase records start and end times on Unity's
 * clock, and restarts a round by resetting the player, clearing the scene and respawning the
 * hexagon set. GameLogicManager maps each mode type to its singleton instance. StartMode picks
 * one, initialises it and switches the client's game state, and the manager's other methods
 * forward to that mode, doing nothing before the first successful StartMode.
 */
using Common;
using Client.Common;
using Client.GameMain;
using Client.Logic.GameMode;
using System.Collections.Generic;
using Client.Scene;

namespace Client.Logic
{
class GameModeBase
{
    public virtual void Init()
    {
        m_bStart = true;
        m_fStartTime = UnityEngine.Time.time;
    }

    public virtual void Update()
    {}
    
    public virtual void OnEachStepFinish()
    {}

    public virtual void Finish()
    {
        m_bStart = false;
        m_fEndTime = UnityEngine.Time.time;
    }

    public virtual void ReStart()
    {
        Singleton<PlayerRole>.singleton.Reset();
        Singleton<SceneManager>.singleton.Clear();
        Singleton<HexagonSet>.singleton.Spawn(true);
    }

    protected bool m_bStart = false;
    /// <summary>
    /// While the mode is running, the duration is measured up to now. After Finish it is the fixed
    /// span between Init and Finish, and before any Init it is 0.
    /// </summary>
    public float GetDurationTime()
    {
        float fDurationTime = m_fEndTime - m_fStartTime;


        if (m_bStart)
        {
            fDurationTime = UnityEngine.Time.time - m_fStartTime;
        }

        return fDurationTime;
    }
    private float m_fStartTime = 0.0f;
    private float m_fEndTime = 0.0f;
}

class GameLogicManager : Singleton<GameLogicManager>
{
    public EnumGameModeType GameMode
    {
        get
        {
            return m_eCurrentGameType;
        }
    }


    private GameModeBase m_currentGameMode = null;
    private EnumGameModeType m_eCurrentGameType = EnumGameModeType.EnumGameMode_None;


    Dictionary<EnumGameModeType, GameModeBase> m_dicAllMode = new Dictionary<EnumGameModeType, GameModeBase>();

    /// <summary>
    /// Every supported mode is registered here; a type missing from this table is ignored by
    /// StartMode.
    /// </summary>
    public GameLogicManager()
    {
        m_dicAllMode[EnumGameModeType.EnumGameMode_Classic] = GameModeClassic.Singleton;
        m_dicAllMode[EnumGameModeType.EnumGameMode_SetpLimit] = GameModeStepLimit.Singleton;
        m_dicAllMode[EnumGameModeType.EnumGameMode_TimeLimit] = GameModeTimeLimit.Singleton;
        m_dicAllMode[EnumGameModeType.EnumGameMode_Version] = GameModeBattle.Singleton;
        m_dicAllMode[EnumGameModeType.EnumGameMode_Tutorial] = GameModeTutorial.Singleton;
    }

	public void StartMode(EnumGameModeType eGameModeType)
    {
		GameModeBase gameModeBase = null;

        // On an unknown type, the current mode and game state stay as they were.
        if (m_dicAllMode.TryGetValue(eGameModeType, out gameModeBase)) 
        {
            m_eCurrentGameType = eGameModeType;
            m_currentGameMode = gameModeBase;
            m_currentGameMode.Init();
            // Only an unfinished tutorial run enters the tutorial state; a finished tutorial and
            // all other modes go to the main state.
            if (!Singleton<TutorialManager>.singleton.IsTutorialFinished && EnumGameModeType.EnumGameMode_Tutorial == eGameModeType)
            {
                Singleton<ClientMain>.singleton.ChangeGameState(EnumGameState.gs_tutorial);
            }
            else
            {
                Singleton<ClientMain>.singleton.ChangeGameState(EnumGameState.gs_main);
            }
        }
	}
    
    public float GetDurationTime()
    {
        if (m_currentGameMode != null)
        {
            return m_currentGameMode.GetDurationTime();
        }

        return 0.0f;
    }
	
	public void Update()
	{
		if (m_currentGameMode != null)
		{
			m_currentGameMode.Update();
		}
	}

    public void OnEachStepFinish()
    {
        if (m_currentGameMode != null)
        {
            m_currentGameMode.OnEachStepFinish();
        }
    }

    public void Finish()
    {
        if (m_currentGameMode != null)
        {
            m_currentGameMode.Finish();
        }
    }

    public void ReStart()
    {
        if (m_currentGameMode != null)
        {
            m_currentGameMode.ReStart();
        }
    }
}
}
