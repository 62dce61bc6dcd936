/*
 * Tutorial game mode, reached through a lazily created Singleton, that passes each finished step
 * to TutorialManager after the base handling runs.
 */
using UnityEngine;
using Client.Logic;
using Client.UI;
using Client.Scene;
using Client.Common;
using Client.UI.UICommon;
namespace Client.Logic.GameMode
{
	internal class GameModeTutorial : GameModeBase
	{
		public static GameModeTutorial Singleton{
			get{
				if(s_instance == null)
				{
					s_instance = new GameModeTutorial();
				}
				return s_instance;
			}
		}

		static GameModeTutorial s_instance = null;

		public override void OnEachStepFinish()
		{
			base.OnEachStepFinish ();
			TutorialManager.singleton.OnEachStepFinish ();
		}
	}
}
