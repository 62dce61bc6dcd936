using System.Collections.Generic;
using System.Security;
using Common;

namespace Client.Data
{
    /// <summary>
    /// Game settings from Resources/config/gameconfig.xml, plus the game-over wave order of the
    /// board cells.
    /// </summary>
    public class ConfigMgr : Singleton<ConfigMgr>
    {
        // Radius of the hexagon board: 37 cells, each with max(|x|,|y|,|u|) <= 3.
        const int c_nBoardRadius = 3;

        string m_strMusicBGM = "";
        string m_strMusicDragItemBegin = "";
        string m_strMusicDragItemEnd = "";
        string m_strMusicSwitch = "";
        string m_strMusicMerge101 = "";
        string m_strMusicMerge102 = "";
        string m_strMusicMerge103 = "";
        List<int> m_listMaxLevelHexProbability = new List<int>();
        List<uint> m_listClassicMultipleRange = new List<uint>();
        Dictionary<int, List<CVector3>> m_dicAnimGameOver = new Dictionary<int, List<CVector3>>();

        public string Music_BGM { get { return m_strMusicBGM; } }
        public string Music_DragItemBegin { get { return m_strMusicDragItemBegin; } }
        public string Music_DragItemEnd { get { return m_strMusicDragItemEnd; } }
        public string Music_Switch { get { return m_strMusicSwitch; } }
        public string Music_Merge101 { get { return m_strMusicMerge101; } }
        public string Music_Merge102 { get { return m_strMusicMerge102; } }
        public string Music_Merge103 { get { return m_strMusicMerge103; } }

        /// <summary>
        /// Percent weights of the spawn levels 1, 2, ... while a level-7 tile is on the board.
        /// </summary>
        public List<int> MaxLevelHexProbability { get { return m_listMaxLevelHexProbability; } }

        /// <summary>
        /// Ascending classic scores; each one reached raises the game-over ad multiplier by one.
        /// </summary>
        public List<uint> ClassicMultipleRange { get { return m_listClassicMultipleRange; } }

        /// <summary>
        /// The board cells by horizontal row (the key is the row's U); the game-over wave plays
        /// the rows in ascending key order.
        /// </summary>
        public Dictionary<int, List<CVector3>> AnimGameOver { get { return m_dicAnimGameOver; } }

        public void Init()
        {
            SecurityElement root = DataManager.LoadXml("config/gameconfig");
            m_strMusicBGM = root.SearchForChildByTag("Music_BGM").Text;
            m_strMusicDragItemBegin = root.SearchForChildByTag("Music_DragItemBegin").Text;
            m_strMusicDragItemEnd = root.SearchForChildByTag("Music_DragItemEnd").Text;
            m_strMusicSwitch = root.SearchForChildByTag("Music_Switch").Text;
            m_strMusicMerge101 = root.SearchForChildByTag("Music_Merge101").Text;
            m_strMusicMerge102 = root.SearchForChildByTag("Music_Merge102").Text;
            m_strMusicMerge103 = root.SearchForChildByTag("Music_Merge103").Text;

            // Lists are written "a;b;c".
            m_listMaxLevelHexProbability.Clear();
            foreach (string s in root.SearchForChildByTag("MaxLevelHexProbability").Text.Split(';'))
            {
                m_listMaxLevelHexProbability.Add(int.Parse(s));
            }
            m_listClassicMultipleRange.Clear();
            foreach (string s in root.SearchForChildByTag("ClassicMultipleRange").Text.Split(';'))
            {
                m_listClassicMultipleRange.Add(uint.Parse(s));
            }

            // A horizontal row of the board has one U value.
            m_dicAnimGameOver.Clear();
            for (int u = -c_nBoardRadius; u <= c_nBoardRadius; u++)
            {
                List<CVector3> listRow = new List<CVector3>();
                for (int x = -c_nBoardRadius; x <= c_nBoardRadius; x++)
                {
                    int y = -x - u;
                    if (y < -c_nBoardRadius || y > c_nBoardRadius)
                        continue;
                    listRow.Add(new CVector3(x, y, u));
                }
                m_dicAnimGameOver.Add(u, listRow);
            }
        }
    }
}
