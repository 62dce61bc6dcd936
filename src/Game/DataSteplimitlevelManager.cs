using System.Collections.Generic;
using System.Security;

namespace Game
{
    /// <summary>
    /// A level of the step-limit mode (config/datasteplimitlevel.xml). The score carries over
    /// from level to level, so Target and Reward1..3 are totals, not this level's share.
    /// </summary>
    public class DataSteplimitlevel
    {
        public int Target;//过关总分
        public int Step;//步数
        // Gift thresholds between the previous Target and this one; 0 means no gift.
        public int Reward1;
        public int Reward2;
        public int Reward3;
        // Weights of the gift roll.
        public int Gold;
        public int ClearOne;
        public int ChangeColor;
        public int SwitchPos;
        public int BombOne;
        public int BombTwo;
        public int BombThree;
        public string GoldRange;//"low;high"
        public string RewardItems;//first-clear bonus items "{101;1}{102;1}"
        public int RewardGold;//gold paid on each win
        public string MultipleRewards;//weights of the ad multipliers x2:x3:x4
    }

    /// <summary>
    /// The level table, by level number from 1.
    /// </summary>
    public class DataSteplimitlevelManager
    {
        static DataSteplimitlevelManager s_instance = new DataSteplimitlevelManager();
        Dictionary<int, DataSteplimitlevel> m_dicData = new Dictionary<int, DataSteplimitlevel>();

        public static DataSteplimitlevelManager Instance
        {
            get { return s_instance; }
        }

        public int Count
        {
            get { return m_dicData.Count; }
        }

        /// <summary>
        /// One &lt;Row Level="n" .../&gt; per level, with an attribute per member.
        /// </summary>
        public void Load(SecurityElement root)
        {
            m_dicData.Clear();
            foreach (SecurityElement row in root.Children)
            {
                DataSteplimitlevel data = new DataSteplimitlevel();
                data.Target = int.Parse(row.Attribute("Target"));
                data.Step = int.Parse(row.Attribute("Step"));
                data.Reward1 = int.Parse(row.Attribute("Reward1"));
                data.Reward2 = int.Parse(row.Attribute("Reward2"));
                data.Reward3 = int.Parse(row.Attribute("Reward3"));
                data.Gold = int.Parse(row.Attribute("Gold"));
                data.ClearOne = int.Parse(row.Attribute("ClearOne"));
                data.ChangeColor = int.Parse(row.Attribute("ChangeColor"));
                data.SwitchPos = int.Parse(row.Attribute("SwitchPos"));
                data.BombOne = int.Parse(row.Attribute("BombOne"));
                data.BombTwo = int.Parse(row.Attribute("BombTwo"));
                data.BombThree = int.Parse(row.Attribute("BombThree"));
                data.GoldRange = row.Attribute("GoldRange");
                data.RewardItems = row.Attribute("RewardItems");
                data.RewardGold = int.Parse(row.Attribute("RewardGold"));
                data.MultipleRewards = row.Attribute("MultipleRewards");
                m_dicData.Add(int.Parse(row.Attribute("Level")), data);
            }
        }

        /// <summary>
        /// Returns null for a level not in the table, such as 0 before any level was chosen.
        /// </summary>
        public DataSteplimitlevel GetDataByLevel(int level)
        {
            DataSteplimitlevel data;
            m_dicData.TryGetValue(level, out data);
            return data;
        }
    }
}
