/*
 * Saves the game board to an XML file in the app's persistent data folder and reads it back.
 * Classic mode uses one fixed file; step-limit mode uses one file per level, plus a "temp"
 * variant. SaveData writes the score, the remaining steps and every hexagon node, and can also
 * rebuild the in-memory NodeInfo list for the active mode. ReadData does the reverse: it clears
 * that mode's list, reloads score and remaining steps, and refills the list through ParseMapData.
 * All of this state lives on one lazily created instance, so any caller of ListClassicData or
 * ListStepLimitData sees the lists that these methods clear and refill.
 */
using System.Collections.Generic;
using System.IO;
using System.Security;
using Client.Common;
using Client.GameMain;
using Client.Logic;
using Client.Logic.GameMode;
using Client.Scene;
using UnityEngine;

namespace norleTia
{
    public class GameSaveMgr
    {
        const string cClassicSavePath = "config/user/userclassicdata.xml";
        const string cStepLimitSavePath = "config/user/steplimitdatalevel";

        /// <summary>
        /// The instance is created on the first access and reused afterwards, so the lists and
        /// counters below are shared by every caller.
        /// </summary>
        public static GameSaveMgr Singleton
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new GameSaveMgr();
                }
                return s_instance;
            }
        }

        static GameSaveMgr s_instance = null;

        /// <summary>
        /// Board cached for classic mode. ReadData refills it, and so does SaveData with
        /// bBuildCache. ListClassicData hands out this same list object, not a copy.
        /// </summary>
        private List<NodeInfo> list_classic_data_ = new List<NodeInfo>();

        public List<NodeInfo> ListStepLimitData
        {
            get { return list_stepLimit_data; }
        }

        public List<NodeInfo> ListClassicData
        {
            get { return list_classic_data_; }
        }

        /// <summary>
        /// Board cached for step-limit mode. It is refilled the same way, with the level decided by
        /// GameModeStepLimit.CurrentLevel at the time of the call.
        /// </summary>
        private List<NodeInfo> list_stepLimit_data = new List<NodeInfo>();

        /// <summary>
        /// After ReadData this holds the file's score, or 0 when no file exists. After SaveData it
        /// holds PlayerRole's score.
        /// </summary>
        private int score_ = 0;

        /// <summary>
        /// After ReadData this holds the file's remainstepcount. SaveData sets it from
        /// GameModeStepLimit before writing.
        /// </summary>
        private int m_nRemainStepCount = 0;

        public int Score
        {
            get
            {
                return score_;
            }
            set
            {
                score_ = value;
            }
        }

        public int RemainStepCount
        {
            get
            {
                return m_nRemainStepCount;
            }
            set
            {
                m_nRemainStepCount = value;
            }
        }

        /// <summary>
        /// The classic save is loaded only when UserOptions says the last game did not end.
        /// Otherwise the classic list, score and step count keep their current values.
        /// </summary>
        public void Init()
        {
            if (UserOptions.Singleton.IsLastGameOver == false)
            {
                ReadData(EnumGameModeType.EnumGameMode_Classic);
            }
        }

        /// <summary>
        /// With bReadTemp true, this reads the current level's temp file. With false, it reads the
        /// file of the level before: for example, CurrentLevel 3 reads steplimitdatalevel2.xml.
        /// </summary>
        public void RefreshStepLimitData(bool bReadTemp)
        {
            ReadData(EnumGameModeType.EnumGameMode_SetpLimit, bReadTemp);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="bTemp">False表示通关数据,True表示临时数据</param>
        public void SaveData(bool bBuildCache = false, bool bTemp = false)
        {
            string sFilePath = string.Empty;
            List<NodeInfo> nodeStepLimiteData = new List<NodeInfo>();
            // The file and the target list are chosen from the live game mode, not from a
            // parameter.
            if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                //限步场景
                if (bTemp)
                {
                    // For example, CurrentLevel 3 gives
                    // <persistentDataPath>/config/user/steplimitdatalevel3temp.xml.
                    sFilePath = string.Format("{0}/{1}{2}temp.xml", Application.persistentDataPath, cStepLimitSavePath, GameModeStepLimit.Singleton.CurrentLevel);
                }
                else
                {
                    // Without the temp suffix the current level is used, for example
                    // steplimitdatalevel3.xml. ReadData's non-temp path later looks for this file
                    // under the next level's number.
                    sFilePath = string.Format("{0}/{1}{2}.xml", Application.persistentDataPath, cStepLimitSavePath, GameModeStepLimit.Singleton.CurrentLevel);
                }

                // This aliases the member list, so the Add calls below with bBuildCache fill the
                // cached list itself.
                nodeStepLimiteData = list_stepLimit_data;
            }
            else if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Classic)
            {
                //经典场景
                sFilePath = string.Format("{0}/{1}", Application.persistentDataPath, cClassicSavePath);
                nodeStepLimiteData = list_classic_data_;
            }
            // A rebuilt cache holds this save's board alone.
            if (bBuildCache)
                nodeStepLimiteData.Clear();

            // The directory is created on the first save so that the StreamWriter can open a file
            // inside config/user.
            string sDirName = Path.GetDirectoryName(sFilePath);
            if (!Directory.Exists(sDirName))
            {
                Directory.CreateDirectory(sDirName);
            }

            // The layout written is root > Map(score, remainstepcount) > one Row per node.
            // ReadData looks for the "Map" tag, and ParseMapData reads these exact attribute
            // names.
            SecurityElement root = new SecurityElement("root");

            SecurityElement element = new SecurityElement("Map");
            root.AddChild(element);
            element.AddAttribute("score", PlayerRole.singleton.Score.ToString());

            // The remaining steps come from GameModeStepLimit in every mode, including classic,
            // and are stored both in the field and in the file.
            m_nRemainStepCount = GameModeStepLimit.Singleton.RemainStepCount;

            element.AddAttribute("remainstepcount", m_nRemainStepCount.ToString());

            List<HexagonNode> lstHexNodes = SceneManager.singleton.GetAllHexagonNodes();
            foreach (HexagonNode node in lstHexNodes)
            {
                SecurityElement itemElement = new SecurityElement("Row");
                itemElement.AddAttribute("X", node.Pos.m_nX.ToString());
                itemElement.AddAttribute("Y", node.Pos.m_nY.ToString());
                itemElement.AddAttribute("U", node.Pos.m_nU.ToString());
                itemElement.AddAttribute("Level", node.Level.ToString());
                // The enums are written as their integer values so that ParseMapData can cast them
                // straight back.
                itemElement.AddAttribute("BombType", ((int)node.BombletType).ToString());
                itemElement.AddAttribute("BombDir", ((int)node.BombletDir).ToString());
                element.AddChild(itemElement);

                if (bBuildCache)
                {
                    nodeStepLimiteData.Add(new NodeInfo(node.Pos.m_nX, node.Pos.m_nY, node.Pos.m_nU, node.Level, node.BombletType, node.BombletDir));
                }
            }

            // StreamWriter replaces any existing file at this path.
            StreamWriter SWFile = new StreamWriter(sFilePath);
            string sXmlContent = root.ToString();
            SWFile.Write(sXmlContent);
            SWFile.Flush();
            SWFile.Close();
            SWFile.Dispose();

            // The score is stored only after the file has been written.
            score_ = (int)PlayerRole.singleton.Score;
        }

        /// <summary>
        /// Mirror of SaveData, except that the mode is passed in. A non-temp step-limit read
        /// targets CurrentLevel - 1, while a temp read targets CurrentLevel.
        /// </summary>
        public void ReadData(EnumGameModeType gameMode, bool bTemp=false)
        {
            string sFilePath = string.Empty;
            List<NodeInfo> nodeStepLimiteData = new List<NodeInfo>();
            if (gameMode == EnumGameModeType.EnumGameMode_Classic)
            {
                sFilePath = string.Format("{0}/{1}", Application.persistentDataPath, cClassicSavePath);
                nodeStepLimiteData = list_classic_data_;
            }
            else if (gameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                if (bTemp)
                {
                    sFilePath = string.Format("{0}/{1}{2}temp.xml", Application.persistentDataPath, cStepLimitSavePath, GameModeStepLimit.Singleton.CurrentLevel);
                }
                else
                {
                    sFilePath = string.Format("{0}/{1}{2}.xml", Application.persistentDataPath, cStepLimitSavePath, GameModeStepLimit.Singleton.CurrentLevel - 1);
                }
                nodeStepLimiteData = list_stepLimit_data;
            }

            // The mode's list is emptied first, so a missing or rowless file leaves it empty and
            // not stale.
            if (nodeStepLimiteData != null)
            {
                nodeStepLimiteData.Clear();
            }

            // With no file, score and remaining steps fall back to 0 and the list stays empty.
            if (File.Exists(sFilePath) == false)
            {
                score_ = 0;
                m_nRemainStepCount = 0;
                return;
            }

            StreamReader file = new StreamReader(sFilePath);
            string sXmlContent = file.ReadToEnd();

            // The text is parsed into a SecurityElement tree. The reader is closed only after
            // parsing.
            Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
            parser.LoadXml(sXmlContent);

            SecurityElement root = parser.ToXml();

            file.Close();
            file.Dispose();

            SecurityElement elementMap = root.SearchForChildByTag("Map");
            // int.TryParse writes 0 into the field when the attribute is missing or not numeric.
            int.TryParse(elementMap.Attribute("score"), out score_);

            int.TryParse(elementMap.Attribute("remainstepcount"), out m_nRemainStepCount);
            List<NodeInfo> lstNodeInfos = ParseMapData(elementMap);

            // ParseMapData returns null when Map has no Row children. The list is then left empty.
            if (lstNodeInfos != null) nodeStepLimiteData.AddRange(lstNodeInfos);
        }

        /// <summary>
        /// Builds one NodeInfo per child element whose six attributes all parse. It returns null
        /// when the element itself or its children are null.
        /// </summary>
        public List<NodeInfo> ParseMapData(SecurityElement root)
        {
            if (root == null || root.Children == null)
                return null;

            List<NodeInfo> mapData = new List<NodeInfo>();

            foreach (SecurityElement element in root.Children)
            {
                string strX = element.Attribute("X");
                string strY = element.Attribute("Y");
                string strNodeU = element.Attribute("U");
                string strBornLevel = element.Attribute("Level");
                string strBombType = element.Attribute("BombType");
                string strBombDir = element.Attribute("BombDir");

                int x = 0;
                int y = 0;
                int u = 0;
                int level = 0;
                EnumBombletType bombType = EnumBombletType.eBombletType_Undefined;
                EnumBombletDir bombDir = EnumBombletDir.eBombletDir_Undefined;
                // Any missing or non-numeric attribute makes int.Parse throw, and the row is skipped.
                try
                {
                    x = int.Parse(strX);
                    y = int.Parse(strY);
                    u = int.Parse(strNodeU);
                    level = int.Parse(strBornLevel);
                    bombType = (EnumBombletType)int.Parse(strBombType);
                    bombDir = (EnumBombletDir)int.Parse(strBombDir);
                }
                catch
                {
                    continue;
                }
                NodeInfo nodeStru = new NodeInfo(x, y, u, level, bombType, bombDir);
                mapData.Add(nodeStru);
            }

            return mapData;
        }

        /// <summary>
        /// A value type: a NodeInfo read from the lists is a copy, so changing its fields does not
        /// alter the cached entry.
        /// </summary>
        public struct NodeInfo
        {
            public int x_;
            public int y_;
            public int u_;
            public int level_;
            public EnumBombletType bombType_;
            public EnumBombletDir bombDir_;

            /// <summary>
            /// Bomb type and direction default to the Undefined members when they are not given.
            /// </summary>
            public NodeInfo(int x, int y, int u, int level, EnumBombletType bombType= EnumBombletType.eBombletType_Undefined, EnumBombletDir bombDir= EnumBombletDir.eBombletDir_Undefined)
            {
                x_ = x;
                y_ = y;
                u_ = u;
                level_ = level;
                bombType_ = bombType;
                bombDir_ = bombDir;
            }
        }
    }
}
