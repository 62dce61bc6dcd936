/*
 * Background dialog that needs only the base class setup.
 */
using UILib.Export;
using Client.UI.UICommon;
using UnityEngine;

public class DlgBackGroundBehaviour : DlgBehaviourBase
{
    public override void Init()
    {
        base.Init();
    }
}
