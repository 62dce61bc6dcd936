/*
 * Binds the energy dialog's count label, time label and add button to public fields by path. A
 * failed or wrongly typed lookup is logged and replaced by a WidgetFactory widget.
 */
using UILib.Export;
using Client.UI.UICommon;
using Client.Platform;

	[UITest]
    public class DlgEnergyBehaviour : DlgBehaviourBase
	{
		public override void Init()
		{
			base.Init();
			// All three paths share the Anchor_ShowEnergy prefix, which is itself never stored in
			// a field.
			m_Label_EnergyCount = GetUIObject("Anchor_ShowEnergy/Label_EnergyCount") as IXUILabel;
			if (m_Label_EnergyCount == null)
			{
				UnityEngine.Debug.Log("Anchor_ShowEnergy/Label_EnergyCount is null!");
				m_Label_EnergyCount = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_Label_Time = GetUIObject("Anchor_ShowEnergy/Label_Time") as IXUILabel;
			if (m_Label_Time == null)
			{
				UnityEngine.Debug.Log("Anchor_ShowEnergy/Label_Time is null!");
				m_Label_Time = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_Button_AddEnergy = GetUIObject("Anchor_ShowEnergy/Button_AddEnergy") as IXUIButton;
			if (m_Button_AddEnergy == null)
			{
				UnityEngine.Debug.Log("Anchor_ShowEnergy/Button_AddEnergy is null!");
				m_Button_AddEnergy = WidgetFactory.CreateWidget<IXUIButton>();
			}
		}

		/// <summary>
		/// Null until Init runs.
		/// </summary>
		public IXUILabel m_Label_EnergyCount = null;
		public IXUILabel m_Label_Time = null;
		public IXUIButton m_Button_AddEnergy = null;
	}
