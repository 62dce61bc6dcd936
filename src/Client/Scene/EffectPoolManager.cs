/*
 * Keeps per-name queues of idle effect GameObjects so effects can be reused instead of created for
 * every play. Init loads every prefab under the "Effect" resources folder and prewarms one hidden
 * copy of each. PlayEffect and PlayTweenEffect take an instance from GetEffectFromPool, place and
 * show it, then start DelayBackPool on UnityGameEntry's coroutine host. That coroutine waits,
 * hides the instance and hands it to ReturnEffectToPool. Init must run first, or GetEffectFromPool
 * finds no prefab and returns null.
 */
namespace Client.Scene
{
    using Common;
    using Client.UI;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    internal class EffectPoolManager : global::Common.Singleton<EffectPoolManager>
    {
        /// <summary>
        /// Idle instances per effect name. A queue grows when instances made on demand are
        /// returned, so its length follows the largest number of that effect in use at once.
        /// </summary>
        private Dictionary<string, Queue<GameObject>> m_dicQueueGameObjectEffect = new Dictionary<string, Queue<GameObject>>();
        /// <summary>
        /// Prefabs keyed by asset name. GetEffectFromPool instantiates from here when a name's
        /// queue is empty or missing.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> m_dictionaryEffect = new Dictionary<string, UnityEngine.Object>();
        private bool m_bHaveInited = false;
        /// <summary>
        /// Number of hidden copies Init makes for each prefab.
        /// </summary>
        private const int m_nInitialNumber = 1;
        private const int m_nPrefabNumber = 8;
        /// <summary>
        /// 播放一个特效
        /// </summary>
        public void PlayEffect(string strEffectName, Vector3 position, Vector3 rotation = new Vector3())
        {       
            GameObject gameObjectEffect = GetEffectFromPool(strEffectName);
            if (null == gameObjectEffect)
                return;
            gameObjectEffect.transform.position = position;
            gameObjectEffect.transform.eulerAngles = rotation;
            gameObjectEffect.SetActive(true);
            // The coroutine runs on UnityGameEntry because this singleton is not a component that
            // can start one. Plain effects always go back after two seconds.
            UnityGameEntry.Instance.StartCoroutine(DelayBackPool(gameObjectEffect, strEffectName, 2));

        }

        public void PlayTweenEffect(string strEffectName, Vector3 startPosition, Vector3 targetPosition, float duration, Vector3 startScale, Vector3 targetScale)
        {
            GameObject gameObjectEffect = GetEffectFromPool(strEffectName);
            if (null == gameObjectEffect)
                return;
            gameObjectEffect.transform.position = startPosition;
            gameObjectEffect.transform.localScale = startScale;
            gameObjectEffect.transform.eulerAngles = Vector3.zero;
            gameObjectEffect.SetActive(true);

            // Unity compares Vector3 values approximately, so nearly equal positions skip the
            // tween.
            if (startPosition != targetPosition)
                UIManager.singleton.BeginTweenPosition(gameObjectEffect, duration, targetPosition);

            if (startScale != targetScale)
                 UIManager.singleton.BeginTweenScale(gameObjectEffect, duration, targetScale);

            // DelayBackPool raises any wait below two seconds. A duration of 0.5 gives 1.5, which
            // becomes 2, while a duration of 3 gives 4.
            UnityGameEntry.Instance.StartCoroutine(DelayBackPool(gameObjectEffect, strEffectName, duration+1));
        }

        public void Init()
        {
            if (m_bHaveInited)
            {
                return;
            }
            // The flag is set before loading, so later calls return even if this one throws
            // partway.
            m_bHaveInited = true;
            UnityEngine.Object[] resources = UnityEngine.Resources.LoadAll("Effect");
            for (int i = 0; i < resources.Length; i++)
            {
                // Dictionary.Add throws if two resources share a name.
                m_dictionaryEffect.Add(resources[i].name, resources[i]);
            }

            foreach (KeyValuePair<string, UnityEngine.Object> keyvalue in m_dictionaryEffect)
            {
                for (int i = 0; i < m_nInitialNumber; i++)
                {
                    GameObject gameObjectEffect = UnityEngine.Object.Instantiate(keyvalue.Value) as GameObject;
                    // Copies stay hidden under EffectRoot until a Play method positions and
                    // activates them.
                    gameObjectEffect.SetActive(false);
                    gameObjectEffect.transform.parent = UnityGameEntry.Instance.EffectRoot;
                    if (m_dicQueueGameObjectEffect.ContainsKey(keyvalue.Key))
                    {
                        m_dicQueueGameObjectEffect[keyvalue.Key].Enqueue(gameObjectEffect);
                    }
                    else
                    {
                        Queue<GameObject> queueEffect = new Queue<GameObject>();
                        queueEffect.Enqueue(gameObjectEffect);
                        m_dicQueueGameObjectEffect.Add(keyvalue.Key, queueEffect);
                    }
                }
            }
        }

        /// <summary>
        /// 特效池接口，获取最佳可用的游戏对象
        /// </summary>
        public GameObject GetEffectFromPool(string strEffectName)
        {
            GameObject gameObjectEffect= null;
            if (m_dicQueueGameObjectEffect.ContainsKey(strEffectName))
            {
                Queue<GameObject> queueEffect = m_dicQueueGameObjectEffect[strEffectName];
                if (queueEffect.Count > 0)
                {
                    gameObjectEffect = queueEffect.Dequeue();
                }
            }

            if (null == gameObjectEffect)
            {
                if (!m_dictionaryEffect.ContainsKey(strEffectName))
                {
                    UnityEngine.Debug.Log(string.Format("Cannot find the {0} Effect prefab", strEffectName));
                    // Null is returned for an unknown name, and PlayEffect and PlayTweenEffect skip
                    // the effect.
                    return null;
                }
                // This new instance is not put in any queue here. It joins the pool only when it
                // is returned.
                gameObjectEffect = UnityEngine.Object.Instantiate(m_dictionaryEffect[strEffectName]) as GameObject;
                gameObjectEffect.transform.parent = UnityGameEntry.Instance.EffectRoot;
            }

            return gameObjectEffect;
        }

        /// <summary>
        /// 特效池接口，回收使用完毕的游戏对象
        /// </summary>
        public void ReturnEffectToPool(GameObject gameObjectEffect, string strEffectName)
        {
            if (gameObjectEffect == null)
            {
                return;
            }
            // Reparenting moves the instance back under EffectRoot even if it was attached
            // elsewhere while in use.
            gameObjectEffect.transform.parent = UnityGameEntry.Instance.EffectRoot;
            // A name with no queue yet, such as one first created on demand, gets a new queue
            // here.
            if (m_dicQueueGameObjectEffect.ContainsKey(strEffectName))
            {
                m_dicQueueGameObjectEffect[strEffectName].Enqueue(gameObjectEffect);
            }
            else
            {
                Queue<GameObject> queueEffect = new Queue<GameObject>();
                queueEffect.Enqueue(gameObjectEffect);
                m_dicQueueGameObjectEffect.Add(strEffectName, queueEffect);
            }

        }

        private IEnumerator DelayBackPool(GameObject gameObjectEffect, string strEffectName, float duration)
        {
            if (duration<2)
            {
                duration = 2;
            }

            yield return new WaitForSeconds(duration);
            // The instance is hidden here because ReturnEffectToPool does not deactivate what it
            // stores. Direct callers of ReturnEffectToPool must hide the object themselves.
            gameObjectEffect.SetActive(false);
            ReturnEffectToPool(gameObjectEffect, strEffectName);
        }
        
    }
}
