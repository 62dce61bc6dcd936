/*
 * Runs a timed game mode. Init marks the mode started and records Time.time. Each Update then
 * calls Finish and switches to the game-end state once more than m_fTimeTotal seconds have passed.
 */
using UnityEngine;
using Client.Logic;
using Client.UI;
using Client.Scene;
using Client.Common;
using Client.UI.UICommon;
namespace Client.Logic.GameMode
{
	internal class GameModeTimeLimit : GameModeBase
	{

		float m_fStartTime = 0.0f;
		const float m_fTimeTotal = 6f;	//时间限制模式总时间

        public float TotalTime
        {
            get { return m_fTimeTotal; }
        }
        public float StartTime
        {
            get { return m_fStartTime; }
        }


		public static GameModeTimeLimit Singleton{
			get{
				if(s_instance == null)
				{
					s_instance = new GameModeTimeLimit();
				}
				return s_instance;
			}
		}

		static GameModeTimeLimit s_instance = null;
		
		
		public override void Init()
		{
			base.Init ();
			m_bStart = true;
			m_fStartTime = Time.time;
		}
		
		public override void Update()
		{
			base.Update ();
			if(m_bStart)
			{
				// The comparison is strict: with a start of 10.0 and a total of 6, the end fires
				// on the first Update after time 16.0.
				if((Time.time - m_fStartTime) > m_fTimeTotal)	//时间到
				{
					Finish();
					ClientMain.singleton.ChangeGameState(EnumGameState.gs_gameend);

				}
			}
		}
        
	}
}
