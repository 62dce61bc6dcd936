/*
 * Keeps a cached main-camera transform and a shake component for the rest of the client. Init
 * caches Camera.main's transform and attaches a CameraShake to it, which Shake then returns.
 * UpdatePosition moves that transform, fetching it itself if Init has not run. SetSize writes the
 * orthographic size straight to Camera.main.
 */
using UnityEngine;
using Common;
using Client.Common;
using Game.Data;
using Effect;

namespace Client.GameMain
{
    public class CameraManager : Singleton<CameraManager>
    {
        Transform m_tranMainCamera = null;
        CameraShake m_shake; 
        #region 
        public CameraShake Shake
        {
            get { return m_shake; }
        }
        #endregion
        public CameraManager()
        {

        }

        public void Init()
        {
            if (null == m_tranMainCamera)
            {
                m_tranMainCamera = Camera.main.transform;
            }

            m_shake = m_tranMainCamera.gameObject.AddComponent<CameraShake>();
        } 

        /// <summary>
        ///  移动摄像头, 这里没有clamp方面可以调用底层函数
        /// </summary>
        public void UpdatePosition(Vector2 pos)
        {
            if (null == m_tranMainCamera )
            {
                 m_tranMainCamera = Camera.main.transform;
            }

            // Z is always set to 0 in local space; for example pos (3, -2) puts the camera at (3,
            // -2, 0).
            m_tranMainCamera.localPosition = new Vector3(pos.x, pos.y, 0);
        }

        /// <summary>
        /// 设置摄像头大小
        /// </summary>
        public void SetSize(int size)
        {
            Camera.main.orthographicSize = size;

        }

    }
}
