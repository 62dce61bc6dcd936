/*
 * Classic game mode, held as one lazily created instance, that adds record keeping to the base
 * flow: each finished step adds one to a step counter. Finishing the game turns off pausing,
 * stores the player's score, plays the win sound, fades back to the background music and then
 * sends the record.
 */
using UnityEngine;
using Client.GameMain;
using Client.UI.UICommon;
using Client.UI;
using Client.Platform;
using norleTia.Audio;

namespace Client.Logic.GameMode
{
    class GameModeClassic : GameModeBase
    {
        static GameModeClassic s_instance = null;
        public static GameModeClassic Singleton
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new GameModeClassic();
                }
                return s_instance;
            }
        }

        public override void OnEachStepFinish()
        {
            base.OnEachStepFinish();
            // Runs after the base step handling, so the count reaches the record sent in Finish.
            UmengRecord.singleton.Step++;
        }

        public override void Finish()
        {
            base.Finish();
            DlgBase<DlgTop, DlgTopBehaviour>.singleton.CanPause = false;
            // The score must be stored before SendToUmeng below, or the sent record would miss the
            // final score.
            UmengRecord.singleton.Score = PlayerRole.singleton.Score;
            AudioManager.singleton.Play("event_game_win");
            AudioManager.singleton.FadeToBgMusic(0.5f, 0.1f);
            UmengRecord.singleton.SendToUmeng();
        }
    }
}
