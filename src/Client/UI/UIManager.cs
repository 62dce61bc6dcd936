using System.Collections.Generic;
using UnityEngine;
using Client.UI.UICommon;

namespace Client.UI
{
    /// <summary>
    /// Last touch position on the screen, in pixels.
    /// </summary>
    public class XTouch
    {
        public Vector2 Pos;
    }

    /// <summary>
    /// Keeps the UI root and the loaded dialogs: dialogs are placed under the root ordered by
    /// layer (lower layer = earlier sibling = in front), visible dialogs are updated each frame,
    /// and position and scale tweens run frame by frame.
    /// </summary>
    public class UIManager : global::Common.Singleton<UIManager>
    {
        private class DlgEntry
        {
            public IXUIDlg dlg;
            public Transform root;
        }

        private class Tween
        {
            public GameObject go;
            public bool bScale;
            public Vector3 from;
            public Vector3 to;
            public float fDuration;
            public float fElapsed;
        }

        private Transform m_transUIRoot = null;
        private Camera m_uiCamera = null;
        private XTouch m_currentTouch = new XTouch();
        private bool m_bEventProcessed = false;
        private List<DlgEntry> m_listDlg = new List<DlgEntry>();
        private List<Tween> m_listTween = new List<Tween>();

        // The tool component needs no keeping: the root is all the dialogs need.
        public void Init(IXUITool uiTool, Transform uiRoot)
        {
            m_transUIRoot = uiRoot;
            m_uiCamera = uiRoot.GetComponentInChildren<Camera>();
        }

        internal Transform UIRoot
        {
            get { return m_transUIRoot; }
        }

        public Camera UICamera
        {
            get
            {
                if (null == m_uiCamera && null != m_transUIRoot)
                {
                    m_uiCamera = m_transUIRoot.GetComponentInChildren<Camera>();
                }
                return m_uiCamera;
            }
        }

        public XTouch CurrentTouch
        {
            get
            {
                m_currentTouch.Pos = Input.mousePosition;
                return m_currentTouch;
            }
        }

        // Whether the last input event was consumed.
        public bool IsEventProcessed
        {
            get { return m_bEventProcessed; }
            set { m_bEventProcessed = value; }
        }

        /// <summary>
        /// Registers a dialog whose view was just loaded and puts the view in front of the dialogs
        /// of the same or a higher layer.
        /// </summary>
        internal void AddDialog(IXUIDlg dlg, Transform dlgRoot)
        {
            int nSibling = -1;
            for (int i = 0; i < m_listDlg.Count; ++i)
            {
                DlgEntry entry = m_listDlg[i];
                if (null == entry.root || entry.root.parent != dlgRoot.parent || entry.dlg.layer < dlg.layer)
                {
                    continue;
                }
                int nIndex = entry.root.GetSiblingIndex();
                if (nSibling < 0 || nIndex < nSibling)
                {
                    nSibling = nIndex;
                }
            }
            if (nSibling >= 0)
            {
                dlgRoot.SetSiblingIndex(nSibling);
            }
            DlgEntry newEntry = new DlgEntry();
            newEntry.dlg = dlg;
            newEntry.root = dlgRoot;
            m_listDlg.Add(newEntry);
        }

        public void Update()
        {
            UpdateTweens();
            // A dialog's Update may load another dialog, so a copy is walked.
            List<DlgEntry> listDlg = new List<DlgEntry>(m_listDlg);
            for (int i = 0; i < listDlg.Count; ++i)
            {
                if (listDlg[i].dlg.IsVisible())
                {
                    listDlg[i].dlg.Update();
                }
            }
        }

        public void FixedUpdate()
        {
            // Nothing of the UI runs at the fixed rate.
        }

        // Stops every running tween.
        public void Clear()
        {
            m_listTween.Clear();
        }

        public void BeginTweenPosition(GameObject go, float duration, Vector3 targetLocalPos)
        {
            BeginTween(go, false, duration, targetLocalPos);
        }

        public void BeginTweenScale(GameObject go, float duration, Vector3 targetScale)
        {
            BeginTween(go, true, duration, targetScale);
        }

        /// <summary>
        /// Starts moving (or scaling) go from where it is now to the local target over duration
        /// seconds; a new tween of the same kind on go replaces the old one.
        /// </summary>
        private void BeginTween(GameObject go, bool bScale, float duration, Vector3 target)
        {
            m_listTween.RemoveAll(t => t.go == go && t.bScale == bScale);
            if (duration <= 0f)
            {
                SetTweenValue(go, bScale, target);
                return;
            }
            Tween tween = new Tween();
            tween.go = go;
            tween.bScale = bScale;
            tween.from = bScale ? go.transform.localScale : go.transform.localPosition;
            tween.to = target;
            tween.fDuration = duration;
            tween.fElapsed = 0f;
            m_listTween.Add(tween);
        }

        private void UpdateTweens()
        {
            for (int i = m_listTween.Count - 1; i >= 0; --i)
            {
                Tween tween = m_listTween[i];
                // Objects destroyed meanwhile drop their tween.
                if (null == tween.go)
                {
                    m_listTween.RemoveAt(i);
                    continue;
                }
                tween.fElapsed += Time.deltaTime;
                float fFactor = Mathf.Clamp01(tween.fElapsed / tween.fDuration);
                SetTweenValue(tween.go, tween.bScale, Vector3.Lerp(tween.from, tween.to, fFactor));
                if (fFactor >= 1f)
                {
                    m_listTween.RemoveAt(i);
                }
            }
        }

        private void SetTweenValue(GameObject go, bool bScale, Vector3 value)
        {
            if (bScale)
            {
                go.transform.localScale = value;
            }
            else
            {
                go.transform.localPosition = value;
            }
        }
    }
}
