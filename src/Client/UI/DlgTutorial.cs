/*
 * Drives the tutorial overlay and a timed "bang" guide panel. Ordinary mask clicks are forwarded
 * to the tutorial manager. InitBangGuide records a start time and shows the mask, and
 * StartBangGuide pops the guide in with a scale tween and starts a four-second timer that hides
 * the dialog. While the guide runs, a mask click more than two seconds after its start closes the
 * dialog early, and the recorded start time tells the two click behaviours apart.
 */
namespace Client.UI
{
    using Client.Logic;
    using Client.UI.UICommon;
    using System.Collections;
    using UnityEngine;

    public class DlgTutorial : DlgBase<DlgTutorial, DlgTutorialBehaviour>
    {
        /// <summary>
        /// Time.time at which the bang guide started, or 0 when none is running. Both ways of
        /// closing reset it to 0.
        /// </summary>
        private float m_fBeginBangGuideTime = 0f;

        /// <summary>
        /// Shows the dialog with only the mask visible and records the start time. The guide panel
        /// itself appears later, in StartBangGuide.
        /// </summary>
        internal void InitBangGuide()
        {
            base.SetVisible(true);
            this.m_fBeginBangGuideTime = Time.time;
            base.uiBehaviour.m_Boom_Guide.SetVisible(false);
            base.uiBehaviour.m_Mask.SetVisible(true);
        }

        private bool OnMaskClick(IXUIObject iXUIObject)
        {
            // With no bang guide running (start time 0) the click belongs to the tutorial.
            // During the bang guide, a click more than 2 seconds after its start closes it.
            if (this.m_fBeginBangGuideTime < 2f)
            {
                global::Common.Singleton<TutorialManager>.singleton.OnMaskClick();
            }
            else if ((Time.time - this.m_fBeginBangGuideTime) > 2f)
            {
                this.m_fBeginBangGuideTime = 0f;
                base.SetVisible(false);
                return true;
            }
            return true;
        }

        protected override void OnShow()
        {
            base.OnShow();
            base.uiBehaviour.m_Mask.SetVisible(false);
            base.uiBehaviour.m_Hand.SetVisible(false);
            base.uiBehaviour.m_Tap.SetVisible(false);
            base.uiBehaviour.m_ItemTip.SetVisible(false);
            base.uiBehaviour.m_Boom_Guide.SetVisible(false);
        }

        public override void RegisterEvent()
        {
            base.uiBehaviour.m_Mask.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnMaskClick));
        }

        internal void StartBangGuide()
        {
            // Starts the panel at almost zero scale and tweens it to full size over 0.15, so it
            // pops in.
            base.uiBehaviour.m_Boom_Guide.CachedTransform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            UIManager.singleton.BeginTweenScale(base.uiBehaviour.m_Boom_Guide.CachedGameObject, 0.15f, Vector3.one);
            base.uiBehaviour.m_Boom_Guide.SetVisible(true);
            // The coroutine runs on the UnityGameEntry instance.
            UnityGameEntry.Instance.StartCoroutine(this.DelayCloseBangGuide());
        }

        /// <summary>
        /// Closes the guide four seconds after StartBangGuide, even if a mask click has already
        /// closed it.
        /// </summary>
        private IEnumerator DelayCloseBangGuide()
        {
            yield return new WaitForSeconds(4f);
            this.m_fBeginBangGuideTime = 0f;
            base.SetVisible(false);
        }

        public override string fileName
        {
            get
            {
                return "DlgTutorial";
            }
        }

        public override int layer
        {
            get
            {
                return -4;
            }
        }
    }
}
