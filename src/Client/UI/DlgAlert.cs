/*
 * Shows a title and message on the alert layer and hides itself when the confirm button is
 * clicked. Show makes the dialog visible before setting the labels, and the one-argument form
 * supplies a fixed title.
 */
using Client.UI.UICommon;

namespace Client.UI
{
	public class DlgAlert : DlgBase<DlgAlert, DlgAlertBehaviour>
	{
		public override string fileName 
		{ 
			get { return "DlgAlert"; }
		}
        
		public override int layer 
		{ 
			get { return (int)EnumDialogLayer.Alert; }
		}

		public override void Init()
		{
		}

		public override void Reset()
		{
		}

		public override void RegisterEvent()
		{
            uiBehaviour.m_Button_Confirm.RegisterClickEventHandler(OnButtonConfirmClick);
		}

        public void Show(string strContent)
        {
            Show("Alert", strContent);
        }

        public void Show(string strTitle, string strContent)
        {
            SetVisible(true);
            // Both labels are overwritten on every call, so a second Show replaces the current
            // alert instead of queueing it.
            uiBehaviour.m_Label_Title.SetText(strTitle);
            uiBehaviour.m_Label_Content.SetText(strContent);
        }

        bool OnButtonConfirmClick(IXUIButton uiButton)
        {
            SetVisible(false);
            return true;
        }
	};}
