// Stand-in for the Game Center leaderboard plugin: there is no leaderboard service, calls are
// only written to the log.
using UnityEngine;

namespace norleTia.Platform
{
    public class GameCenterManager
    {
        private static GameCenterManager s_instance = null;

        public static GameCenterManager GetInstance()
        {
            if (s_instance == null)
            {
                s_instance = new GameCenterManager();
            }
            return s_instance;
        }

        public void Init()
        {
            Debug.Log("[GameCenterManager] Init");
        }

        public void ShowLeaderboard()
        {
            Debug.Log("[GameCenterManager] ShowLeaderboard");
        }
    }
}
