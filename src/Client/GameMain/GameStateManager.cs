/*
 * Runs the client's top-level game state machine. The constructor registers one GameStateBase
 * subclass per state in a dictionary. ChangeGameState looks up the target, calls OnLeave on the
 * current state, records the old and new enum values, then calls OnEnter on the new one. Update
 * forwards each tick to whichever state is current. Until the first change, the current state is a
 * plain GameStateBase whose hooks do nothing.
 */
using Common;
using Client.Common;
using System;
using System.Collections.Generic;
using Utility.Export;
using Object = UnityEngine.Object;

namespace Client.GameMain
{
    internal class GameStateManager :  Singleton<GameStateManager>
    {
        EnumGameState m_eGameState = EnumGameState.gs_none;
        EnumGameState m_eGameStateOld = EnumGameState.gs_none;
        /// <summary>
        /// Starts as a do-nothing base instance so the first ChangeGameState has an object to call
        /// OnLeave on.
        /// </summary>
        private GameStateBase m_gameStateCurrent = new GameStateBase();
        private Dictionary<EnumGameState, GameStateBase> m_dicAllState = new Dictionary<EnumGameState, GameStateBase>();
        private IXLog m_log = XLog.GetLog<GameStateManager>();
        public EnumGameState EGameState
        {
            get
            {
                return m_eGameState;
            }
        }
        public GameStateManager()
        {
            m_dicAllState[EnumGameState.gs_login] = new GameStateLogin();
            m_dicAllState[EnumGameState.gs_main] = new GameStateMain();
            m_dicAllState[EnumGameState.gs_gameend] = new GameStateGameOver();
            m_dicAllState[EnumGameState.gs_tutorial] = new GameStateGameTutorial();
            
        }

        public void ChangeGameState(EnumGameState eGameState)
        {

            // Asking for the state already held only logs an error. At start both values are
            // gs_none, so requesting gs_none is refused this way.
            if (eGameState == m_eGameState)
            {
                m_log.Error(String.Format("eGameState == m_eGameState:{0}", eGameState.ToString()));
                return;
            }
            GameStateBase gameStateBase = null;


            bool bRes = m_dicAllState.TryGetValue(eGameState, out gameStateBase);
            // A state with no dictionary entry leaves everything unchanged, and nothing is logged.
            if (bRes)
            {
                // An exception from OnLeave is logged and swallowed, so the switch still goes
                // ahead.
                try
                {
                    m_gameStateCurrent.OnLeave();
                }
                catch (Exception eAll)
                {
                    m_log.Fatal(eAll.ToString());
                }

                m_eGameStateOld = m_eGameState;
                m_eGameState = eGameState;
                m_gameStateCurrent = gameStateBase;
                // The new state is already recorded before OnEnter runs, so if OnEnter throws, the
                // manager still reports the new state and only logs the failure.
                try
                {
                    m_gameStateCurrent.OnEnter();
                }
                catch (Exception eAll)
                {
                    m_log.Fatal(eAll.ToString());
                }
            }


        }

        public void Update()
        {
            if (m_gameStateCurrent != null)
            {
                m_gameStateCurrent.Update();
            }
        }

        public void OnChangeStateLoadFinish()
        {

        }
    }

    /// <summary>
    /// Base for each registered state. Every hook is an empty virtual, so a subclass overrides only
    /// the hooks it needs.
    /// </summary>
    internal class GameStateBase
    {
        public virtual void Update()
        {
        }

        public virtual void OnEnter()
        {
        }

        /// <summary>
        /// 每个state离开时的处理，将画面尽快处理回归到可以开始loading（逻辑+美术表现），并且在处理后应该保证安全
        /// </summary>
        public virtual void OnLeave()
        {
        }

        /// <summary>
        /// 离开状态以后会延时释放的资源（例如城池等打完就消失，不能马上发消息导致会发送断开的消息）
        /// </summary>
        public virtual void OnLaterLeave()
        {
        }
    }
}
