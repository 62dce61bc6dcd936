/*
 * Keeps the player's settings and progress on one lazily created instance, split between two
 * stores. Unity PlayerPrefs hold the first-start flag, daily counters, per-mode steps and
 * language. An XML file in the persistent data folder holds the user id, flags, best score, gold,
 * ad count, first login time, reached step ids and energy. Init must run first: it calls
 * LoadPlayerPrefs, then LoadUserConfig, then clears the first-start pref, and logs any exception
 * as fatal, keeping defaults for whatever was not yet loaded. SaveUserConfig writes the file back,
 * taking gold from PlayerRole and energy from EnergyManager. Only Language and Step write
 * PlayerPrefs immediately; the other values reach disk only through SaveUserConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using UnityEngine;
using Client.GameMain;
using Client.Logic;
using Client.UI;
using Client.Common;
using Utility.Export;
using Client.Logic.GameMode;
using Client.UI.UICommon;

namespace norleTia 
{
    public class UserOptions
    {
        const string UserConfigFile = "config/user/useroptionscfg.xml";

        /// <summary>
        /// English is the default until LoadPlayerPrefs picks a stored language or the system
        /// language.
        /// </summary>
        SystemLanguage m_language = SystemLanguage.English;

        /// <summary>
        /// Becomes true once LoadUserConfig has found and parsed the file.
        /// </summary>
        bool m_bHasSet = false;
    
        string m_strUserId = string.Empty;

        /// <summary>
        /// GameSaveMgr.Init uses this flag to decide whether to restore the classic board.
        /// </summary>
        bool m_bLastGameOver = false;
        bool m_bMuteSound = false;

        uint m_unBestScore = 0;

        bool m_bBangGuide = false;
        /// <summary>
        /// Loaded from and saved to the config file under "guidestep".
        /// </summary>
        int m_nGuideStep = 0;

        /// <summary>
        /// Advertisement show counter, persisted under "showcount".
        /// </summary>
        int m_nAdShowCount=0;

        /// <summary>
        /// Replaced by the file's "firstlogintime" value when that entry exists.
        /// </summary>
        DateTime m_dateTimeFirstLogin = System.DateTime.Now;

        bool m_bHasInvitedByFB = false;
        /// <summary>
        /// Step ids the player has reached. They are saved as a comma-separated list under
        /// "stepids".
        /// </summary>
        HashSet<int> m_hashSetStepId = new HashSet<int>();

        IXLog m_log = XLog.GetLog<UserOptions>();

        public static UserOptions Singleton
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new UserOptions();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// Raised by the BestScore setter and cleared through NewRecored.
        /// </summary>
        bool m_bNewRecord = false;
        /// <summary>
        /// Read from the "IsFirstStartGame" pref in LoadPlayerPrefs. It stays true for the whole
        /// first session even though Init then stores 0.
        /// </summary>
        bool m_bFirstStartGame = true;
        /// <summary>
        /// True when today's day of year equals the stored first-start day.
        /// </summary>
        bool m_bFirstDay = false;

        /// <summary>
        /// Separate step counters for each mode; Step picks one of them based on the live game
        /// mode.
        /// </summary>
        int m_nClassicStep = 0;
        int m_nStepLimitStep = 0;

        static UserOptions s_instance = null;

        /// <summary>
        /// Starts at 10 until the config file's "energycount" entry overrides it.
        /// </summary>
        uint m_fEnergyCount = 10;

        /// <summary>
        /// Loaded from "lastrecordtime". No setter exists, so it changes only through
        /// LoadUserConfig.
        /// </summary>
        DateTime m_LastRecordTime = System.DateTime.Now;

        /// <summary>
        /// 登录时间
        /// </summary>
        private DateTime m_loginTime = System.DateTime.Now;
        /// <summary>
        /// 是否分享过，获取能量
        /// </summary>
        private bool m_isShare = false;

        public bool IsFirstStartGame
        {
            get{
                return m_bFirstStartGame;
            }
            set{
                m_bFirstStartGame = value;
            }
        }

        public bool IsFirstDay
        {
            get { return m_bFirstDay; }
            set { m_bFirstDay = value; }
        }

        public bool IsLastGameOver
        {
            get
            {
                return m_bLastGameOver;
            }
            set
            {
                m_bLastGameOver = value;
            }
        }

        public bool MuteSound
        {
            get
            {
                return m_bMuteSound;
            }
            set
            {
                m_bMuteSound = value;
            }
        }

        public int GuideStep
        {
            get
            {
                return m_nGuideStep;
            }
            set
            {
                m_nGuideStep = value;
            }
        }

        public bool BangGuide
        {
            get
            {
                return m_bBangGuide;
            }
            set
            {
                m_bBangGuide = value;
            }
        }

        /// <summary>
        /// The setter marks a new record on every assignment, whether or not the value is higher.
        /// </summary>
        public uint BestScore
        {
            get
            {
                return m_unBestScore;
            }
            set
            {
                m_unBestScore = value;

                m_bNewRecord = true;
            }
        }

        public bool NewRecored
        {
            get
            {
                return m_bNewRecord;
            }
            set
            {
                m_bNewRecord = value;
            }
        }

        /// <summary>
        /// Writing the language stores it under the "Language" pref, which LoadPlayerPrefs then
        /// prefers over the system language.
        /// </summary>
        public SystemLanguage Language
        {
            get
            {
                return m_language;
            }
            set
            {
                m_language = value;
                PlayerPrefs.SetInt("Language", (int)value);
            }
        }

        /// <summary>
        /// Reads or writes the counter of the current mode. Any other mode reads the classic
        /// counter, and the setter ignores it.
        /// </summary>
        public int Step
        {
            get
            {
                if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Classic)
                {
                    return m_nClassicStep;
                }
                else if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    return m_nStepLimitStep;
                }

                return m_nClassicStep;
            }
            set
            {
                if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_Classic)
                {
                    m_nClassicStep = value;
                    PlayerPrefs.SetInt("ClassicStep", m_nClassicStep);
                }
                else if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    m_nStepLimitStep = value;
                    PlayerPrefs.SetInt("StepLimitStep", m_nStepLimitStep);

                    // The step-limit dialog is refreshed so that it shows the new step count and
                    // gold.
                    DlgStepLimitGame.singleton.RefreshStep();
                    DlgStepLimitGame.singleton.RefreshGold();
                }
            }
        }

        public bool HasInvitedByFB
        {
            get
            {
                return m_bHasInvitedByFB;
            }
            set
            {
                m_bHasInvitedByFB = value;
            }
        }
        /// <summary>
        /// 能量点数
        /// </summary>
        public uint EnergyCount
        {
            get
            {
                return m_fEnergyCount;
            }
            set
            {
                m_fEnergyCount = value;
            }
        }

        /// <summary>
        /// Read-only view of the time loaded from the file. Saving uses EnergyManager's time, not
        /// this field.
        /// </summary>
        public DateTime LastRecordTime
        {
            get
            {
                return m_LastRecordTime;
            }
        }

        /// <summary>
        /// False means no config file was read, so every file-backed value still holds its default.
        /// </summary>
        public bool HasSet
        {
            get
            {
                return m_bHasSet;
            }
        }

        public string UserId
        {
            get
            {
                return m_strUserId;
            }
            set
            {
                m_strUserId = value;
            }
        }

        /// <summary>
        /// 第一次登陆时间
        /// </summary>
        public DateTime FirstLoginTime
        {
            get
            {
                return m_dateTimeFirstLogin;
            }
            set
            {
                m_dateTimeFirstLogin = value;
            }
        }

        /// <summary>
        /// 广告展示次数
        /// </summary>
        public int ShowCount
        {
            get{
                return m_nAdShowCount;
            }
            set{
                m_nAdShowCount = value;
            }
         }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LoginTime
        {
            get { return m_loginTime; }
            set { m_loginTime = value; }
        }
        /// <summary>
        /// 是否分享过
        /// </summary>
        public bool IsShare
        {
            get { return m_isShare; }
            set { m_isShare = value; }
        }
     
        /// <summary>
        /// The first-start pref is cleared only when both loads succeed. An exception skips that
        /// step and is only logged.
        /// </summary>
        public void Init()
        {
            try
            {
                LoadPlayerPrefs();
                LoadUserConfig();

                PlayerPrefs.SetInt("IsFirstStartGame", 0);
            }
            catch (Exception e)
            {
                m_log.Fatal(e.ToString());
            }
        }

        /// <summary>
        /// 上一次登录日期是否是第二天了
        /// </summary>
        public void SetFirstLoginTime()
        {
            // With no stored value the first call stores today.
            string strTime= PlayerPrefs.GetString("IsFirstLoginEveryDay", System.DateTime.Now.ToString());
            // The method returns early when a date is already stored and it falls on the same day
            // of the year as now. Otherwise it resets the share flag and stores the current time.
            if (PlayerPrefs.HasKey("IsFirstLoginEveryDay") && DateTime.Parse(strTime).DayOfYear == DateTime.Now.DayOfYear)
                return;

            PlayerPrefs.SetInt("IsShare", 0);
            PlayerPrefs.SetString("IsFirstLoginEveryDay", System.DateTime.Now.ToString());
        }

        /// <summary>
        /// 判断是否是开启后的第一次登陆
        /// </summary>
        public bool IsFirstLoginEveryDay()
        {
            // In step-limit mode, calls are counted per date under a key built from today's short
            // date plus a suffix. Stored counts 0 to 5 return true and 6 or more return false, so
            // the first six calls each day pass. For example, stored 5 becomes 6 and returns true;
            // stored 6 becomes 7 and returns false.
            if (GameLogicManager.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                int intShare = 0;
                if(PlayerPrefs.HasKey(System.DateTime.Now.ToShortDateString().ToString() + "shaer"))
                {
                    intShare = PlayerPrefs.GetInt(System.DateTime.Now.ToShortDateString().ToString() + "shaer");
                }
                if (intShare <= 5)
                {
                    intShare = intShare + 1;
                    PlayerPrefs.SetInt(System.DateTime.Now.ToShortDateString().ToString() + "shaer", intShare);
                    return true;
                }
                else
                {
                    intShare = intShare + 1;
                    PlayerPrefs.SetInt(System.DateTime.Now.ToShortDateString().ToString() + "shaer", intShare);
                    return false;
                }

                
            }
            // In other modes, a stored date from today returns true only if the "IsShare" pref is
            // 0. When no date is stored, the default is now, so this same-day branch is taken.
            string strTime = PlayerPrefs.GetString("IsFirstLoginEveryDay", System.DateTime.Now.ToString());
            if (DateTime.Parse(strTime).DayOfYear == DateTime.Now.DayOfYear)
            {
                Debug.Log("==========非首日登录==========");
                IsShare = PlayerPrefs.GetInt("IsShare") == 0 ? false : true;
                Debug.Log("==========是否分享过：" + IsShare + "===================");
                return !IsShare;
            }
            // A stored date from a different day of the year always returns true.
            return true;
        }
        void LoadPlayerPrefs()
        {
            // With no stored value the default 1 applies, which marks the first launch.
            m_bFirstStartGame = PlayerPrefs.GetInt("IsFirstStartGame", 1) == 1;

            int nCurDayOfYear = DateTime.Now.DayOfYear;
            int nLastDayPlayGame = PlayerPrefs.GetInt("lastDayPlayGame", 0);
            int nDayOfYearFirstStart = PlayerPrefs.GetInt("DayOfYearFirstStart", 0);
            // Runs once per new day of the year: it records the day, and past the first-start day
            // it reports the counted stamina purchases and share clicks, then zeroes them.
            if (nCurDayOfYear != nLastDayPlayGame )
            {
                PlayerPrefs.SetInt("lastDayPlayGame", nCurDayOfYear);
                //If first day to start game, not to sent message.
                if (nCurDayOfYear != nDayOfYearFirstStart)
                {
                    StatisticEvent.singleton.Event("BuyStaminaPerday", null, StatisticEvent.singleton.m_nBuyStaminaCount);
                    StatisticEvent.singleton.Event("CountClickSharePerDay", null, StatisticEvent.singleton.m_nClickShareCount);
                    PlayerPrefs.SetInt("BuyStaminaCount",0);
                    PlayerPrefs.SetInt("ClickShareCount",0);
                    StatisticEvent.singleton.m_nBuyStaminaCount = 0;
                    StatisticEvent.singleton.m_nClickShareCount = 0;
                }
            }

            // 0 means no start day was ever stored, since DayOfYear runs from 1 to 366. The
            // current day is then recorded as the first-start day.
            if (nDayOfYearFirstStart == 0)
            {
                PlayerPrefs.SetInt("DayOfYearFirstStart", nCurDayOfYear);
                m_bFirstDay = true;
            }
            else if (nCurDayOfYear == nDayOfYearFirstStart)
            {
                m_bFirstDay = true;
            }
            else
            {
                //First day to start game , sent message.
                if (nCurDayOfYear - nDayOfYearFirstStart ==1)
                {
                    int nHaveSent = PlayerPrefs.GetInt("HaveSentFirstDayStartGameCountMessage", 0);
                    if (nHaveSent == 0)
                    {
                        StatisticEvent.singleton.Event("CountFirstDayStartGameTimes", null, StatisticEvent.singleton.m_nFirstDayStartGameCount);
                    }
                    PlayerPrefs.SetInt("HaveSentFirstDayStartGameCountMessage", 1);
                }
            }

            // Both step counters default to 0 when no pref exists.
            m_nClassicStep = PlayerPrefs.GetInt("ClassicStep", 0);
            m_nStepLimitStep = PlayerPrefs.GetInt("StepLimitStep", 0);

            if (PlayerPrefs.HasKey("Language"))
            {
                m_language = (SystemLanguage)PlayerPrefs.GetInt("Language");
            }
            else
            {
                // With no stored choice, any Chinese system language maps to Chinese and
                // everything else maps to English.
                if (Application.systemLanguage == SystemLanguage.ChineseSimplified ||
                    Application.systemLanguage == SystemLanguage.ChineseTraditional ||
                    Application.systemLanguage == SystemLanguage.Chinese)
                    m_language = SystemLanguage.Chinese;
                else
                    m_language = SystemLanguage.English;
            }

            Debug.Log("systemLanguage: "+Application.systemLanguage.ToString());
        }

        /// <summary>
        /// A missing file returns early, leaving HasSet false and every default in place.
        /// </summary>
        void LoadUserConfig()
        {
            string sFilePath = string.Format("{0}/{1}", Application.persistentDataPath, UserConfigFile);
            if (File.Exists(sFilePath) == false)
            {
                return;
            }

            StreamReader file = new StreamReader(sFilePath);
            string sXmlContent = file.ReadToEnd();

            Mono.Xml.SecurityParser parser = new Mono.Xml.SecurityParser();
            parser.LoadXml(sXmlContent);

            SecurityElement root = parser.ToXml();

            file.Close();

            // HasSet is set before the elements are read, so it stays true even if a later value
            // fails to convert.
            m_bHasSet = true;

            foreach (SecurityElement element in root.Children)
            {
                // Ids are lowercased before matching, and unknown ids are ignored. A failing
                // Convert or DateTime.Parse stops the loop and leaves the remaining entries
                // unread.
                string sId = element.Attribute("id").ToLower();
                string sValue = element.Attribute("value");

                switch (sId)
                {
                    case "userid":
                        m_strUserId = sValue;
                        break;
                    case "islastgameover":
                        m_bLastGameOver = Convert.ToInt32(sValue) != 0;
                        break;
                    case "mutesound":
                        m_bMuteSound = Convert.ToInt32(sValue) != 0;
                        break;
                    case "guidestep":
                        m_nGuideStep = Convert.ToInt32(sValue);
                        break;
                    case "bangguide":
                        m_bBangGuide = Convert.ToInt32(sValue) != 0;
                        break;
                    case "bestscore":
                        m_unBestScore = Convert.ToUInt32(sValue);
                        break;
                    case "gold":
                        // Gold is written straight into PlayerRole instead of into a field of this
                        // class.
                        PlayerRole.singleton.Gold = Convert.ToUInt32(sValue);
                        break;
                    case "showcount":
                        m_nAdShowCount = Convert.ToInt32(sValue);
                        break;
                    case "firstlogintime":
                        m_dateTimeFirstLogin = DateTime.Parse(sValue);
                        break;
                    case "hasinvitedbyfb":
                        m_bHasInvitedByFB = Convert.ToInt32(sValue) != 0;
                        break;
                    case "stepids":
                        // For example, "3,7,12" adds 3, 7 and 12. Empty pieces are skipped, so an
                        // empty value adds nothing.
                        var strStepIds = sValue.Split(',');
                        foreach (var strStepId in strStepIds)
                        {
                            if (string.IsNullOrEmpty(strStepId))
                            {
                                continue;
                            }
                            int stepId = Convert.ToInt32(strStepId);
                            m_hashSetStepId.Add(stepId);
                        }
                        break;
                    case "energycount":
                        // The energy read here initializes the field. Saving writes
                        // EnergyManager's current energy instead.
                        m_fEnergyCount = Convert.ToUInt32(sValue);
                        break;
                    case "lastrecordtime":
                        m_LastRecordTime = DateTime.Parse(sValue);
                        break;
                }

            }
        }

        /// <summary>
        /// Writes one "element" with id and value attributes per setting, in the shape
        /// LoadUserConfig reads. Booleans are written as 1 or 0 to match its "!= 0" checks.
        /// </summary>
        public void SaveUserConfig()
        {
            string strFile = string.Format("{0}/{1}", Application.persistentDataPath, UserConfigFile);
            string dir = Path.GetDirectoryName(strFile);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            SecurityElement root = new SecurityElement("root");

            SecurityElement elementUserId = new SecurityElement("element");
            elementUserId.AddAttribute("id", "userid");
            elementUserId.AddAttribute("value", m_strUserId);
            root.AddChild(elementUserId);

            SecurityElement elementIsLastGameOver = new SecurityElement("element");
            elementIsLastGameOver.AddAttribute("id", "islastgameover");
            elementIsLastGameOver.AddAttribute("value", (m_bLastGameOver == true ? 1 : 0).ToString());
            root.AddChild(elementIsLastGameOver);

            SecurityElement elementMuteSound = new SecurityElement("element");
            elementMuteSound.AddAttribute("id", "mutesound");
            elementMuteSound.AddAttribute("value", (m_bMuteSound == true ? 1 : 0).ToString());
            root.AddChild(elementMuteSound);

            SecurityElement elementBangChaGuide = new SecurityElement("element");
            elementBangChaGuide.AddAttribute("id", "bangguide");
            elementBangChaGuide.AddAttribute("value", (m_bBangGuide == true ? 1 : 0).ToString());
            root.AddChild(elementBangChaGuide);

            SecurityElement elementGuideStep = new SecurityElement("element");
            elementGuideStep.AddAttribute("id", "guidestep");
            elementGuideStep.AddAttribute("value", m_nGuideStep.ToString());
            root.AddChild(elementGuideStep);

            SecurityElement elementStep = new SecurityElement("element");
            elementStep.AddAttribute("id", "bestscore");
            elementStep.AddAttribute("value", m_unBestScore.ToString());
            root.AddChild(elementStep);

            SecurityElement elementGold = new SecurityElement("element");
            elementGold.AddAttribute("id", "gold");
            elementGold.AddAttribute("value", PlayerRole.singleton.Gold.ToString());
            root.AddChild(elementGold);

            SecurityElement elementShowCount = new SecurityElement("element");
            elementShowCount.AddAttribute("id", "showcount");
            elementShowCount.AddAttribute("value", m_nAdShowCount.ToString());
            root.AddChild(elementShowCount);

            SecurityElement elementFirstLoginTime = new SecurityElement("element");
            elementFirstLoginTime.AddAttribute("id", "firstlogintime");
            // A fixed format that DateTime.Parse in LoadUserConfig reads back.
            elementFirstLoginTime.AddAttribute("value", m_dateTimeFirstLogin.ToString("yyyy-MM-dd HH:mm:ss"));
            root.AddChild(elementFirstLoginTime);

            SecurityElement elementHasInvitedByFB = new SecurityElement("element");
            elementHasInvitedByFB.AddAttribute("id", "hasinvitedbyfb");
            elementHasInvitedByFB.AddAttribute("value", (m_bHasInvitedByFB == true ? 1 : 0).ToString());
            root.AddChild(elementHasInvitedByFB);

            SecurityElement elementStepIds = new SecurityElement("element");
            elementStepIds.AddAttribute("id", "stepids");
            string strStepIds = string.Empty;
            // Ids are joined without a trailing comma, for example {3,7} gives "3,7". The order
            // follows the HashSet's enumeration.
            foreach (int stepId in m_hashSetStepId)
            {
                if (string.IsNullOrEmpty(strStepIds))
                {
                    strStepIds += stepId.ToString();
                }
                else
                {
                    strStepIds = string.Format("{0},{1}", strStepIds, stepId.ToString());
                }
            }
            elementStepIds.AddAttribute("value", strStepIds);
            root.AddChild(elementStepIds);

            var cElementStamina = new SecurityElement("element");
            cElementStamina.AddAttribute("id","energycount");
            // Energy and its record time come from EnergyManager, not from m_fEnergyCount or
            // m_LastRecordTime.
            cElementStamina.AddAttribute("value", EnergyManager.singleton.CurrentEnergy.ToString());
            root.AddChild(cElementStamina);

            var cElementLastRecordTime = new SecurityElement("element");
            cElementLastRecordTime.AddAttribute("id","lastrecordtime");
            cElementLastRecordTime.AddAttribute("value", EnergyManager.singleton.LastRecordTime.ToString());
            root.AddChild(cElementLastRecordTime);

            // StreamWriter replaces the existing file with the new content.
            StreamWriter SWFile = new StreamWriter(strFile);
            string sXmlContent = root.ToString();
            SWFile.Write(sXmlContent);
            SWFile.Flush();
            SWFile.Close();
        }

        public bool HasReachedStep(int nStepId)
        {
            return m_hashSetStepId.Contains(nStepId);
        }
        /// <summary>
        /// Adding an id already present leaves the set unchanged. The change is kept in memory
        /// until SaveUserConfig runs.
        /// </summary>
        public void ReachStep(int nStepId)
        {
            if (false == m_hashSetStepId.Contains(nStepId))
            {
                m_hashSetStepId.Add(nStepId);
            }
        }
    }
}
