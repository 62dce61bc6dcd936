/*
 * Shows a praise word at a world position, making each word's object only the first time that word
 * is asked for and reusing it afterwards. ShowInPos hides whatever word is up, moves the new one
 * into place and shows it, then starts a timed hide. A shared show counter decides whether that
 * timer may still hide anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityAssetEx.Export;
using Common;

namespace Client.Effect
{
    /// <summary>
    /// Shows the praise word of a merge batch. Each word is an object under
    /// UnityGameEntry.MergeTipsRoot named by the word (prefab Scene/MergeTips/&lt;word&gt;); the
    /// newest one replaces the one shown before and hides itself after m_fShowTime seconds.
    /// </summary>
    public class MergeTipsManager : Singleton<MergeTipsManager>
    {
        /// <summary>
        /// The values 0 to 6 index s_arrTipsName. eMergeType_Max only marks the end and has no
        /// word.
        /// </summary>
        public enum MergeTipsType
        {
            eMergeType_Cool,
            eMergeTye_Great,
            eMergeType_Wdf,
            eMergeType_Ftt,
            eMergeType_Marvellous,
            eMergeType_Awsome,
            eMergeType_Holy,
            eMergeType_Max,
        }

        // The word of each type, in enum order.
        private static readonly string[] s_arrTipsName = { "Cool", "Great", "Wonderful", "Fantastic", "Marvellous", "Awesome", "Holy" };
        private const float m_fShowTime = 2.0f;

        /// <summary>
        /// Objects made here are kept for reuse and never destroyed.
        /// </summary>
        private Dictionary<MergeTipsType, GameObject> m_dicGameObjectTips = new Dictionary<MergeTipsType, GameObject>();
        private GameObject m_gameObjectCurrent = null;
        /// <summary>
        /// Raised on each show; DelayHide compares it with the count it was started with.
        /// </summary>
        private int m_nShowCount = 0;

        public void ShowInPos(MergeTipsType type, Vector3 worldPos)
        {
            GameObject gameObjectTips = GetTips(type);
            if (null == gameObjectTips)
            {
                return;
            }

            if (null != m_gameObjectCurrent)
            {
                m_gameObjectCurrent.SetActive(false);
            }
            m_gameObjectCurrent = gameObjectTips;
            gameObjectTips.transform.position = worldPos;
            gameObjectTips.SetActive(true);

            // Only the latest show may hide its word; an older timer finds a newer count.
            m_nShowCount++;
            UnityGameEntry.Instance.StartCoroutine(DelayHide(gameObjectTips, m_nShowCount));
        }

        private GameObject GetTips(MergeTipsType type)
        {
            // Checked before indexing, since s_arrTipsName has no entry at index 7.
            if (MergeTipsType.eMergeType_Max == type)
            {
                return null;
            }

            GameObject gameObjectTips = null;
            if (m_dicGameObjectTips.TryGetValue(type, out gameObjectTips))
            {
                return gameObjectTips;
            }

            // For example eMergeType_Wdf (2) gives "Wonderful" and loads
            // Scene/MergeTips/Wonderful.
            string strName = s_arrTipsName[(int)type];
            Object prefab = ResourceManager.singleton.Load("Scene/MergeTips/" + strName);
            // A failed load is not cached, so the next call tries again.
            if (null == prefab)
            {
                XLog.Log.Error("Scene/MergeTips/" + strName + " is null");
                return null;
            }
            gameObjectTips = Object.Instantiate(prefab) as GameObject;
            gameObjectTips.name = strName;
            gameObjectTips.transform.parent = UnityGameEntry.Instance.MergeTipsRoot;
            // Starts hidden; ShowInPos turns it on.
            gameObjectTips.SetActive(false);
            m_dicGameObjectTips.Add(type, gameObjectTips);
            return gameObjectTips;
        }

        private IEnumerator DelayHide(GameObject gameObjectTips, int nShowCount)
        {
            yield return new WaitForSeconds(m_fShowTime);
            // Example: a show at 0 s sets count 1, another at 1 s sets count 2. At 2 s the first
            // timer sees 1 ≠ 2 and does nothing; the second hides its word at 3 s.
            if (nShowCount == m_nShowCount)
            {
                gameObjectTips.SetActive(false);
                m_gameObjectCurrent = null;
            }
        }
    }
}
