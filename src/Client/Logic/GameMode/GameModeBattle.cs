/*
 * Holds one lazily created battle game mode; its Init only calls the base Init, so its setup all
 * comes from GameModeBase.
 */
using Client.UI.UICommon;
using UnityEngine;
using Client.UI;
using Client.GameMain;

namespace Client.Logic.GameMode
{
    class GameModeBattle : GameModeBase
    {
        static GameModeBattle s_instance = null;
        public static GameModeBattle Singleton
        {
            get
            {
                // The instance is built on the first read of Singleton, not when the type loads.
                if (s_instance == null)
                {
                    s_instance = new GameModeBattle();
                }
                return s_instance;
            }
        }

        public override void Init()
        {
            base.Init();
        }
    }
}
