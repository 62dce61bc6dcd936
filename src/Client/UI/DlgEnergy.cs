/*
 * Shows the player's energy count and refill timer, advancing the energy manager on each dialog
 * update, and offers an add-energy button that opens the buy-energy dialog.
 */
using Client.Logic;
using UnityEngine;

namespace Client.UI
{
    public class DlgEnergy : UICommon.DlgBase<DlgEnergy, DlgEnergyBehaviour>
    {
        public override string fileName
        {
            get { return "DlgEnergy"; }
        }

        public override int layer
        {
            get { return 1; }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The button's visibility is decided only when the dialog opens, so energy reaching
            // the maximum while it is open leaves the button shown until the next OnShow.
            if (EnergyManager.singleton.CurrentEnergy == EnergyManager.singleton.MaxEnergy)
                uiBehaviour.m_Button_AddEnergy.SetVisible(false);
            else
                uiBehaviour.m_Button_AddEnergy.SetVisible(true);
        }

        public override void Update()
        {
            EnergyManager.singleton.Update();
            uiBehaviour.m_Label_EnergyCount.SetText(EnergyManager.singleton.CurrentEnergy.ToString());
            uiBehaviour.m_Label_Time.SetText(EnergyManager.singleton.TimeLeft);
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_AddEnergy.RegisterClickEventHandler(OnButtonAddEnergyClick);
        }

        private bool OnButtonAddEnergyClick(UICommon.IXUIButton uibutton)
        {
            DlgBuyEnergy.singleton.SetVisible(true);
            return true;
        }
    }
}
