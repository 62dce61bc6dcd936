/*
 * Sends taps to the alert dialog's confirm button and checks that one closes the dialog only when
 * the button's collider is enabled and the button is shown. The test builds a UI root with its
 * tool and resource manager, shows the alert, then taps under each blocked state before the
 * allowed one.
 */
using Client.UI;
using UILib;
using UnityAssetEx.Export;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UITests
    {
        /// <summary>
        /// A tap reaches a button's handler only while the button is shown and its collider on.
        /// </summary>
        [Fact]
        public void ClickRunsHandlerOnlyOnVisibleEnabledButton()
        {
            GameObject uiRoot = new GameObject("UIRoot");
            XUITool tool = uiRoot.AddComponent<XUITool>();
            ResourceManager.singleton.Init(uiRoot.AddComponent<LocalResourceManager>());
            UIManager.singleton.Init(tool, uiRoot.transform);

            DlgAlert.singleton.Show("Title", "Content");
            Assert.True(DlgAlert.singleton.IsVisible());
            GameObject confirm = uiRoot.transform.Find("DlgAlert/Button_Confirm").gameObject;

            confirm.GetComponent<BoxCollider>().enabled = false;
            confirm.SendMessage("OnClick");
            Assert.True(DlgAlert.singleton.IsVisible());

            confirm.GetComponent<BoxCollider>().enabled = true;
            DlgAlert.singleton.uiBehaviour.m_Button_Confirm.SetVisible(false);
            // DontRequireReceiver keeps Unity from reporting an error if no component on the
            // hidden button receives OnClick.
            confirm.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.True(DlgAlert.singleton.IsVisible());

            DlgAlert.singleton.uiBehaviour.m_Button_Confirm.SetVisible(true);
            confirm.SendMessage("OnClick");
            // The dialog closing is how the test sees that the handler ran.
            Assert.False(DlgAlert.singleton.IsVisible());
        }
    }
}
