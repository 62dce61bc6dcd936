/*
 * Puts bomblets on the hexagon board and explodes them onto neighbouring tiles. A BombletItem
 * takes a pooled object for its type from BombletPoolManager and places it under the map root at
 * its cell. It then finds the item's Spine animation, shows the direction arrows for its type and
 * direction, and collects six particle objects. PlayTriggerAni is a coroutine: it plays the
 * dissolve, flies one particle to each given node, and flashes those nodes' selection marks. It
 * then plays the explosion effect and sound, deletes the nodes' items and hands the object back to
 * the pool. The pool keeps static queues of inactive objects per level 1 to 3, with prefabs loaded
 * once by Init, and the bomblet type's numeric value serves as that level.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Common;
using System;
using Client;
using Client.Scene;
using UILib;
using Effect;
using norleTia.Audio;
using Object = UnityEngine.Object;
using Client.UI;

namespace Client.Scene
{
    /// <summary>
    /// One bomblet on the board. It owns a pooled object from creation until PlayTriggerAni returns
    /// it.
    /// </summary>
    class BombletItem
    {
        public CVector3 Pos
        {
            get { return m_cPos; }
            set { m_cPos = value; }
        }
        public EnumBombletType BombletType
        {
            get { return m_BombletType; }
            set { m_BombletType = value; }
        }

        public EnumBombletDir BombletDir
        {
            get { return m_BombletDir; }
            set { m_BombletDir = value; }
        }

        /// <summary>
        /// Raised by every constructor call and never lowered in this class, so it counts items
        /// created, not items alive.
        /// </summary>
        public static int s_nBombletCount = 0;

        /// <summary>
        /// Starts at CVector3.MaxValue and is set from the constructor's position.
        /// </summary>
        CVector3 m_cPos = new CVector3(CVector3.MaxValue);
        Transform m_transformCached = null;
        GameObject m_gameObjectCached = null;
        /// <summary>
        /// Stays null when the type's animation child or its component is missing. PlayIdle and
        /// PlayTriggerAni check it before use.
        /// </summary>
        SpineAnimBaseBehaviour m_animBehaviour = null;
        EnumBombletType m_BombletType = EnumBombletType.eBombletType_Undefined;
        EnumBombletDir m_BombletDir = EnumBombletDir.eBombletDir_Undefined;
        //移动方向的箭头
        GameObject m_gameObjectBomblet = null;
        GameObject m_gameObjectBombletArrow01 = null;
        GameObject m_gameObjectBombletArrow02 = null;
        GameObject m_gameObjectBombletArrow03 = null;
        //惊爆的时候  +对应的全屏特效
        GameObject m_gameObjectParticleGroup = null;
        GameObject m_gamObjectParticle00 = null;
        GameObject m_gamObjectParticle60 = null;
        GameObject m_gamObjectParticle120 = null;
        GameObject m_gamObjectParticle180 = null;
        GameObject m_gamObjectParticle240 = null;
        GameObject m_gamObjectParticle300 = null;

        public GameObject GameObjectCached { get { return m_gameObjectCached; } }

        /// <summary>
        /// Holds the six particle objects in the order 0, 60, 120, 180, 240, 300. PlayTriggerAni
        /// pairs the i-th one with the i-th node, so a node list may hold at most six entries.
        /// </summary>
        List<GameObject> m_listParticleObj = new List<GameObject>();

        Utility.Export.IXLog m_log = XLog.GetLog<BombletItem>();
        public BombletItem(CVector3 pos, EnumBombletType bombletType, EnumBombletDir bombletDir)
        {
            // Counted before anything else, so an item whose setup throws is still counted.
            s_nBombletCount++;

            BombletType = bombletType;
            BombletDir = bombletDir;

            m_cPos.CopyFrom(pos);
            // The type's numeric value is the pool level. GetBombletFromPool accepts only levels 1
            // to 3 and gives null for any other.
            m_gameObjectCached = BombletPoolManager.GetBombletFromPool((int)BombletType);
            m_transformCached = m_gameObjectCached.transform;
            // The object is parented first and its scale and position reset, so UpdatePos places
            // it in the map root's own space.
            m_transformCached.parent = UnityGameEntry.Instance.MapHexagonRoot;
            m_transformCached.localScale = Vector3.one;
            m_transformCached.localPosition = Vector3.zero;
            UpdatePos(pos);
            //动画状态
            Transform transAnim = m_transformCached;
            // Each type keeps its Spine animation on a differently named child. An unknown type
            // logs an error and searches the root object itself.
            switch (BombletType)
            {
                case EnumBombletType.eBombletType_Small:
                    transAnim = m_transformCached.Find("ybbjgd");
                    break;
                case EnumBombletType.eBombletType_Middle:
                    transAnim = m_transformCached.Find("fnbjgd");
                    break;
                case EnumBombletType.eBombletTyp_Big:
                    transAnim = m_transformCached.Find("fkbjgd");
                    break;
                default:
                    XLog.Log.Error(string.Format("null == BombletStyle/fbbb{0}", (uint)this.BombletType));
                    break;
            }
            if (null != transAnim)
            {
                m_animBehaviour = transAnim.GetComponent<SpineAnimBaseBehaviour>();
                if (null == m_animBehaviour)
                {
                    XLog.Log.Error("null == BombletItemAnimBehaviour");
                }
            }
            else
            {
                XLog.Log.Error("null == transAnim");
            }
            // The idle loop starts as soon as the item is built.
            PlayIdle();
            //箭头子物体
            m_gameObjectBomblet = m_transformCached.Find("bomblet").gameObject;
            m_gameObjectBombletArrow01 = m_gameObjectBomblet.transform.Find("jiantou01").gameObject;
            m_gameObjectBombletArrow02 = m_gameObjectBomblet.transform.Find("jiantou02").gameObject;
            m_gameObjectBombletArrow03 = m_gameObjectBomblet.transform.Find("jiantou03").gameObject;

            // All arrows start hidden. UpdateAni then shows only those that fit the type and
            // direction.
            m_gameObjectBombletArrow01.SetActive(false);
            m_gameObjectBombletArrow02.SetActive(false);
            m_gameObjectBombletArrow03.SetActive(false);
            UpdateAni();
            //爆炸时特效
            m_gameObjectParticleGroup = m_transformCached.Find("Particles").gameObject;
            // The particle group is shown while its six children are collected, then hidden again
            // at the end of the constructor until an explosion needs it.
            m_gameObjectParticleGroup.SetActive(true);
            m_gamObjectParticle00 = m_gameObjectParticleGroup.transform.Find("BombletBullet01").gameObject;
            m_gamObjectParticle60 = m_gameObjectParticleGroup.transform.Find("BombletBullet02").gameObject;
            m_gamObjectParticle120 = m_gameObjectParticleGroup.transform.Find("BombletBullet03").gameObject;
            m_gamObjectParticle180 = m_gameObjectParticleGroup.transform.Find("BombletBullet04").gameObject;
            m_gamObjectParticle240 = m_gameObjectParticleGroup.transform.Find("BombletBullet05").gameObject;
            m_gamObjectParticle300 = m_gameObjectParticleGroup.transform.Find("BombletBullet06").gameObject;
            m_listParticleObj.Add(m_gamObjectParticle00);
            m_listParticleObj.Add(m_gamObjectParticle60);
            m_listParticleObj.Add(m_gamObjectParticle120);
            m_listParticleObj.Add(m_gamObjectParticle180);
            m_listParticleObj.Add(m_gamObjectParticle240);
            m_listParticleObj.Add(m_gamObjectParticle300);
            m_gameObjectParticleGroup.SetActive(false);
        }

        /// <summary>
        /// Shows the arrows for the current type and direction. If either is undefined it returns
        /// early, leaving the arrows as they were.
        /// </summary>
        void UpdateAni()
        {

            if (BombletType != EnumBombletType.eBombletType_Undefined && BombletDir != EnumBombletDir.eBombletDir_Undefined)
            {
                m_gameObjectBomblet.SetActive(true);
            }
            else
            {
                return;
            }


            if (m_gameObjectBomblet)
            {
                if (!m_gameObjectBombletArrow01 ||
                    !m_gameObjectBombletArrow02 ||
                    !m_gameObjectBombletArrow03)
                    XLog.Log.Error("null == bomblet.animBehaviour");

            }
            else
            {
                XLog.Log.Error("null == bomblet");
            }


            //更新方向箭头

            switch (BombletType)
            {
                // Small shows the one arrow for its direction (0 gives 01, 60 gives 02, 120 gives
                // 03). Middle shows the two arrows Small would not, and Big shows all three
                // whatever its direction.
                case EnumBombletType.eBombletType_Small:
                    switch (BombletDir)
                    {
                        case EnumBombletDir.eBombletDir_Angle0:
                            m_gameObjectBombletArrow01.SetActive(true);
                            m_gameObjectBombletArrow02.SetActive(false);
                            m_gameObjectBombletArrow03.SetActive(false);
                            break;
                        case EnumBombletDir.eBombletDir_Angle60:
                            m_gameObjectBombletArrow01.SetActive(false);
                            m_gameObjectBombletArrow02.SetActive(true);
                            m_gameObjectBombletArrow03.SetActive(false);
                            break;
                        case EnumBombletDir.eBombletDir_Angle120:
                            m_gameObjectBombletArrow01.SetActive(false);
                            m_gameObjectBombletArrow02.SetActive(false);
                            m_gameObjectBombletArrow03.SetActive(true);
                            break;
                        default:
                            XLog.Log.Error("when call the setBombType,the BombDir is null");
                            break;
                    }
                    break;
                case EnumBombletType.eBombletType_Middle:
                    switch (BombletDir)
                    {
                        case EnumBombletDir.eBombletDir_Angle0:
                            m_gameObjectBombletArrow01.SetActive(false);
                            m_gameObjectBombletArrow02.SetActive(true);
                            m_gameObjectBombletArrow03.SetActive(true);
                            break;
                        case EnumBombletDir.eBombletDir_Angle60:
                            m_gameObjectBombletArrow01.SetActive(true);
                            m_gameObjectBombletArrow02.SetActive(false);
                            m_gameObjectBombletArrow03.SetActive(true);
                            break;
                        case EnumBombletDir.eBombletDir_Angle120:
                            m_gameObjectBombletArrow01.SetActive(true);
                            m_gameObjectBombletArrow02.SetActive(true);
                            m_gameObjectBombletArrow03.SetActive(false);
                            break;
                        default:
                            XLog.Log.Error("when call the setBombType,the BombDir is null");
                            break;
                    }
                    break;
                case EnumBombletType.eBombletTyp_Big:
                    m_gameObjectBombletArrow01.SetActive(true);
                    m_gameObjectBombletArrow02.SetActive(true);
                    m_gameObjectBombletArrow03.SetActive(true);
                    break;
                case EnumBombletType.eBombletType_Undefined:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Space.Self gives the cell's position relative to the map root, which is the parent the
        /// constructor set.
        /// </summary>
        void UpdatePos(CVector3 pos)
        {
            Vector3 basepoint = Hexagon.GetHex3DPos(pos, Space.Self);
            m_transformCached.localPosition = basepoint;
        }

        public void SetActive(bool bActive)
        {
            if (m_gameObjectCached != null)
            {
                m_gameObjectCached.SetActive(bActive);

                // Hiding plays no sound; only activation plays the type's birth sound.
                if (false == bActive)
                    return;

                if (BombletType != EnumBombletType.eBombletType_Undefined)
                {
                    switch (m_BombletType)
                    {
                        case EnumBombletType.eBombletType_Small:
                            global::Common.Singleton<AudioManager>.singleton.Play("element_bomblet01_birth");
                            break;
                        case EnumBombletType.eBombletType_Middle:
                            global::Common.Singleton<AudioManager>.singleton.Play("element_bomblet02_birth");
                            break;
                        case EnumBombletType.eBombletTyp_Big:
                            global::Common.Singleton<AudioManager>.singleton.Play("element_bomblet03_birth");
                            break;
                        default:
                            XLog.Log.Error(string.Format("null == BombletStyle/fbbb{0}", (uint)this.m_BombletType));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs as a coroutine about 0.6 seconds long. It plays the dissolve, waits 0.2 s, flies
        /// particles over 0.05 s to each node and waits 0.2 s. It then shows the nodes' selection
        /// marks for 0.2 s and finishes with the effects, deletions and return to the pool. Every
        /// node must still hold its hexagonItem, since it is used for the flash and the deletion.
        /// </summary>
        public IEnumerator PlayTriggerAni(List<HexagonNode> listNode)
        {
            if (null == m_animBehaviour)
                m_log.Error("m_animBehaviour is null");
            if (null != m_animBehaviour)
            {
                m_animBehaviour.SetAnim("ronghe", false, 0);
            }
            //溶解动画时间
            yield return new WaitForSeconds(0.2f);
            //爆炸动画
            if (listNode.Count != 0)
            {
                // The particle group appears only when there is at least one target.
                m_gameObjectParticleGroup.SetActive(true);
            }
            //播放爆炸动画并且消除元素
            for (int i = 0; i < listNode.Count; i++)
            {
                //播放
                Vector3 targetPos = Hexagon.GetHex3DPos(listNode[i].Pos, Space.World);
                // Particles are children of the bomblet, so the target is turned into its local
                // space before the tween is given a local position.
                Vector3 localPos = m_transformCached.InverseTransformPoint(targetPos);
                // Each particle restarts from the bomblet's centre, even if an earlier explosion
                // left it elsewhere.
                m_listParticleObj[i].transform.localPosition = Vector3.zero;
                UIManager.singleton.BeginTweenPosition(m_listParticleObj[i], 0.05f, localPos);
            }
            //爆炸动画时间
            yield return new WaitForSeconds(0.2f);
            //闪烁动画
            if (listNode.Count != 0)
            {
                for (int i = 0; i < listNode.Count; i++)
                {
                    listNode[i].hexagonItem.GameObjectSelected.SetActive(true);
                }
            }
            yield return new WaitForSeconds(0.2f);
            if (listNode.Count != 0)
            {
                for (int i = 0; i < listNode.Count; i++)
                {
                    listNode[i].hexagonItem.GameObjectSelected.SetActive(false);
                }
            }
            //播放比力本身的爆炸动画
            Vector3 effectPos = Hexagon.GetHex3DPos(Pos, Space.World);
            // The bomblet's own blast plays at its cell once the flash on the targets has ended.
            EffectPoolManager.singleton.PlayEffect("BombletBomb", effectPos);

            global::Common.Singleton<AudioManager>.singleton.Play("element_bomb_explode");

            //消除悬浮在上方的元素
            foreach (HexagonNode hexDestoryNode in listNode)
            {
                Vector3 effectPos2 = Hexagon.GetHex3DPos(hexDestoryNode.Pos, Space.World);
                EffectPoolManager.singleton.PlayEffect("JellyBomb", effectPos2);
                // Each item is deleted after its jelly effect is started at its position.
                HexagonItemPool.DeleteHexagonItem(hexDestoryNode.hexagonItem);
            }
            //消除比力
            m_gameObjectParticleGroup.SetActive(false);
            // Hiding first takes the silent branch of SetActive, then the object goes back to its
            // level's queue.
            SetActive(false);
            BombletPoolManager.ReturnBombletToPool(GameObjectCached, (int)BombletType);
        }

        public void PlayIdle()
        {
            if (null != m_animBehaviour)
            {
                // The idle animation loops, unlike the one-shot dissolve.
                m_animBehaviour.SetAnim("daiji", true, 0);
            }
        }
    }

    /// <summary>
    /// Per-level object pools for bomblets. Levels are 1 to 3; prefabs are stored at index level -
    /// 1.
    /// </summary>
    class BombletPoolManager
    {
        /// <summary>
        /// Queues of inactive bomblet objects, keyed by level.
        /// </summary>
        static Dictionary<int, Queue<GameObject>> s_dicQueueGameObjectBomblet = new Dictionary<int, Queue<GameObject>>();
        /// <summary>
        /// Holds a null slot for a prefab that failed to load, so indexes still match the levels.
        /// </summary>
        static List<Object> m_listPrefabBomblet = new List<Object>();
        /// <summary>
        /// Static, so Init loads prefabs and prewarms objects only once for the whole process.
        /// </summary>
        static bool s_bHaveInited = false;
        /// <summary>
        /// One object per level is created ahead of use.
        /// </summary>
        static int s_nInitialNumber = 1;
        public static void Init()
        {
            if (s_bHaveInited)
                return;
            s_bHaveInited = true;
            // For example, if BombletItem02 fails to load, the prefab list is [p1, null, p3] and
            // level 2 gets no queue.
            for (int i = 1; i <= 3; i++)
            {
                string strPrefabBombletPath = String.Format("Scene/HexagonItem/BombletItem0{0}", i);
                Object tempPrefabBomblet = UnityAssetEx.Export.ResourceManager.singleton.Load(strPrefabBombletPath);
                if (null == tempPrefabBomblet)
                {
                    Debug.Log(strPrefabBombletPath + "is null");
                    // Kept as an empty slot so each level keeps its own index.
                    m_listPrefabBomblet.Add(null);
                    continue;
                }
                else
                {
                    m_listPrefabBomblet.Add(tempPrefabBomblet);
                    for (int j = 0; j < s_nInitialNumber; j++)
                    {
                        GameObject tempObj = Object.Instantiate(tempPrefabBomblet) as GameObject;
                        // Prewarmed objects wait under the map root, inactive.
                        tempObj.transform.parent = UnityGameEntry.Instance.MapHexagonRoot;
                        tempObj.SetActive(false);
                        if (s_dicQueueGameObjectBomblet.ContainsKey(i))
                        {
                            s_dicQueueGameObjectBomblet[i].Enqueue(tempObj);
                        }
                        else
                        {
                            Queue<GameObject> queueTemp = new Queue<GameObject>();
                            queueTemp.Enqueue(tempObj);
                            s_dicQueueGameObjectBomblet.Add(i, queueTemp);
                        }
                    }
                }
            }
        }

        //GameObject return a bomblet
        public static GameObject GetBombletFromPool(int nLevel)
        {
            // Levels outside 1 to 3 give null without touching the pool.
            if (nLevel < 1 || nLevel > 3)
            {
                return null;
            }
            GameObject tempGameObject = null;
            if (s_dicQueueGameObjectBomblet.ContainsKey(nLevel))
            {
                Queue<GameObject> queueBomblet = s_dicQueueGameObjectBomblet[nLevel];
                if (queueBomblet.Count > 0)
                {
                    tempGameObject = queueBomblet.Dequeue();
                }
            }

            // When the queue is empty or missing, a new object is built from the prefab. If the
            // prefab slot is null, or Init has not run, the result stays null.
            if (null == tempGameObject)
            {
                int index = nLevel - 1;
                if (index < m_listPrefabBomblet.Count && index >= 0 && null != m_listPrefabBomblet[index])
                {
                    tempGameObject = Object.Instantiate(m_listPrefabBomblet[index]) as GameObject;
                    tempGameObject.transform.parent = UnityGameEntry.Instance.MapHexagonRoot;
                }

            }
            if (null != tempGameObject)
                tempGameObject.SetActive(true);
            return tempGameObject;
        }

        public static void ReturnBombletToPool(GameObject gameObjectBomblet, int nLevel)
        {
            if (null == gameObjectBomblet)
                return;
            // Objects with a level outside 1 to 3 are left as they are and not queued.
            if (nLevel < 1 || nLevel > 3)
            {

                return;
            }
            // Deactivated before queuing, so each queue holds only inactive objects.
            gameObjectBomblet.SetActive(false);
            if (s_dicQueueGameObjectBomblet.ContainsKey(nLevel))
            {
                s_dicQueueGameObjectBomblet[nLevel].Enqueue(gameObjectBomblet);
            }
            else
            {
                // Creates the level's queue on first return, for example when Init created none
                // for that level.
                Queue<GameObject> queueBomblet = new Queue<GameObject>();
                queueBomblet.Enqueue(gameObjectBomblet);
                s_dicQueueGameObjectBomblet.Add(nLevel, queueBomblet);
            }
        }
    }

}
