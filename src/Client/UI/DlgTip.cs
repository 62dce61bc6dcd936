/*
 * A reusable tip dialog that shows a title, text, sprites and up to three action buttons, each
 * placed by a separate CreatUI call. ShowUIDlg and ShowUIDlg2 first run OnShow to clear every
 * callback and hide every element group, then show the dialog and build a one-button or two-button
 * layout. Each button stores its callback in a field and registers a handler that hides the dialog
 * before invoking it. The close button's handler is registered once in RegisterEvent, and its
 * callback comes from SetCloseButtonEvent. Because OnShow clears all callbacks,
 * SetCloseButtonEvent and any extra CreatUI calls must come after the Show call.
 */
namespace Client.UI
{
    using Client;
    using Client.Data;
    using Client.UI.UICommon;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class DlgTip : DlgBase<DlgTip, DlgTipBehaviour>
    {
        private List<IXUIGroup> m_uiList = new List<IXUIGroup>();
        /// <summary>
        /// The OK, left and right callbacks are replaced by each CreatUI call for their button
        /// style and are cleared to null by OnShow, so a button built before the last OnShow only
        /// hides the dialog.
        /// </summary>
        private Action m_clickAction = null;
        private Action m_clickAction_L = null;
        private Action m_clickAction_R = null;
        /// <summary>
        /// Set only through SetCloseButtonEvent and cleared by OnShow, so it must be set after
        /// ShowUIDlg or ShowUIDlg2 to survive.
        /// </summary>
        private Action m_closeAction = null;

        /// <summary>
        /// Left button hides the dialog before its callback runs, so the callback can reopen it
        /// with new content.
        /// </summary>
        private bool OnButtonClick_L(IXUIButton iXUIButton)
        {
            this.SetVisible(false);
            if (this.m_clickAction_L != null)
            {
                this.m_clickAction_L();
            }
            return true;
        }

        /// <summary>
        /// Mirrors the left button: it hides the dialog first, then runs the right callback if one
        /// is stored, and always reports the click as handled.
        /// </summary>
        private bool OnButtonClick_R(IXUIButton iXUIButton)
        {
            this.SetVisible(false);
            if (this.m_clickAction_R != null)
            {
                this.m_clickAction_R();
            }
            return true;
        }

        /// <summary>
        /// Close hides first and only then runs the close callback, as the other buttons do; a
        /// close callback that reopens the dialog is not hidden again afterwards.
        /// </summary>
        private bool OnButtonCloseClick(IXUIButton iXUIButton)
        {
            this.SetVisible(false);
            if (this.m_closeAction != null)
            {
                this.m_closeAction();
            }
            return true;
        }

        /// <summary>
        /// Handler for the single centred button. It hides the dialog, then runs whatever CreatUI
        /// last stored for eUIStyle_Button.
        /// </summary>
        private bool OnButtonOKClick(IXUIButton iXUIButton)
        {
            this.SetVisible(false);
            if (this.m_clickAction != null)
            {
                this.m_clickAction();
            }
            return true;
        }

        /// <summary>
        /// Builds or updates one element group per call, chosen by uiStyel; pos is the group's
        /// local x/y, placed at z -5. adjust01 and adjust02 are the x offsets of the sprite and the
        /// label inside a Content or Button group when both are present. Earlier elements are not
        /// cleared here, so a layout is built by several calls after one OnShow.
        /// </summary>
        public void CreatUI(EnumUIStyle uiStyel, Vector2 pos, LabelInfo label = null, SpriteInfo sprite = null, string bgSpriteName = null, Action clickAction = null, int adjust01 = 0, int adjust02 = 0)
        {
            // Shows the dialog if it is hidden, so CreatUI can also be called on its own. Elements
            // already set up stay as they are.
            if (!this.IsVisible())
            {
                this.SetVisible(true);
            }
            switch (uiStyel)
            {
                case EnumUIStyle.eUIStyle_Title:
                    // A null label leaves the title group as it was, hidden after OnShow. A label
                    // with empty text gets the localized "Tip" string instead.
                    if (label != null)
                    {
                        base.uiBehaviour.m_Title_EnumGroup.SetVisible(true);
                        base.uiBehaviour.m_Title_EnumText.SetText(string.IsNullOrEmpty(label.text) ? MultiLanguageMgr.GetText("Tip") : label.text);
                        base.uiBehaviour.m_Title_EnumText.Color = label.color;
                        // label.size is used directly as the x/y scale of the label, with no check
                        // for zero.
                        base.uiBehaviour.m_Title_EnumText.CachedTransform.localScale = new Vector3(label.size.x, label.size.y, 1f);
                        base.uiBehaviour.m_Title_EnumGroup.CachedTransform.localPosition = new Vector3(pos.x, pos.y, -5f);
                        break;
                    }
                    break;

                case EnumUIStyle.eUIStyle_Text:
                    // Text needs a non-empty string. Otherwise the text group keeps its current
                    // visibility.
                    if ((label != null) && !string.IsNullOrEmpty(label.text))
                    {
                        base.uiBehaviour.m_Text_EnumGroup.SetVisible(true);
                        base.uiBehaviour.m_Text_EnumText.SetText(label.text);
                        base.uiBehaviour.m_Text_EnumText.Color = label.color;
                        base.uiBehaviour.m_Text_EnumText.CachedTransform.localScale = new Vector3(label.size.x, label.size.y, 1f);
                        base.uiBehaviour.m_Text_EnumGroup.CachedTransform.localPosition = new Vector3(pos.x, pos.y, -5f);
                    }
                    break;

                case EnumUIStyle.eUIStyle_Sprite:
                    if ((sprite != null) && !string.IsNullOrEmpty(sprite.name))
                    {
                        base.uiBehaviour.m_Sprite_EnumGroup.SetVisible(true);
                        base.uiBehaviour.m_Sprite_EnumGroup.CachedTransform.localPosition = new Vector3(pos.x, pos.y, -5f);
                        base.uiBehaviour.m_Sprite_EnumSprite.SetVisible(true);
                        base.uiBehaviour.m_Sprite_EnumSprite.SetSprite(sprite.name);
                        // A zero size means "natural size": the sprite's RealSize becomes its
                        // scale. Any other size is used as given.
                        if (sprite.size != Vector2.zero)
                        {
                            base.uiBehaviour.m_Sprite_EnumSprite.CachedTransform.localScale = new Vector3(sprite.size.x, sprite.size.y, 1f);
                        }
                        else
                        {
                            base.uiBehaviour.m_Sprite_EnumSprite.CachedTransform.localScale = new Vector3(base.uiBehaviour.m_Sprite_EnumSprite.RealSize.x, base.uiBehaviour.m_Sprite_EnumSprite.RealSize.y, 1f);
                        }
                        break;
                    }
                    break;

                case EnumUIStyle.eUIStyle_Content:
                    // Both a LabelInfo and a SpriteInfo must be passed, even when only one of them
                    // has content. If both the text and the sprite name are empty, nothing is
                    // shown.
                    if ((sprite != null) && (label != null))
                    {
                        if (string.IsNullOrEmpty(label.text) && string.IsNullOrEmpty(sprite.name))
                        {
                            break;
                        }
                        base.uiBehaviour.m_Content_EnumGroup.SetVisible(true);
                        base.uiBehaviour.m_Content_EnumGroup.CachedTransform.localPosition = new Vector3(pos.x, pos.y, -5f);
                        if (!string.IsNullOrEmpty(label.text))
                        {
                            base.uiBehaviour.m_Content_EnumText.SetVisible(true);
                            base.uiBehaviour.m_Content_EnumText.SetText(label.text);
                            base.uiBehaviour.m_Content_EnumText.Color = label.color;
                            base.uiBehaviour.m_Content_EnumText.CachedTransform.localScale = new Vector3(label.size.x, label.size.y, 1f);
                        }
                        if (!string.IsNullOrEmpty(sprite.name))
                        {
                            base.uiBehaviour.m_Content_EnumSprite.SetVisible(true);
                            base.uiBehaviour.m_Content_EnumSprite.SetSprite(sprite.name);
                            if (sprite.size != Vector2.zero)
                            {
                                base.uiBehaviour.m_Content_EnumSprite.CachedTransform.localScale = new Vector3(sprite.size.x, sprite.size.y, 1f);
                            }
                            else
                            {
                                base.uiBehaviour.m_Content_EnumSprite.CachedTransform.localScale = new Vector3(base.uiBehaviour.m_Content_EnumSprite.RealSize.x, base.uiBehaviour.m_Content_EnumSprite.RealSize.y, 1f);
                            }
                        }
                        // Text only: the label is centred in the group and the sprite is hidden,
                        // so a sprite from an earlier Content call does not linger.
                        if (!string.IsNullOrEmpty(label.text) && string.IsNullOrEmpty(sprite.name))
                        {
                            base.uiBehaviour.m_Content_EnumText.CachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                            base.uiBehaviour.m_Content_EnumSprite.SetVisible(false);
                            break;
                        }
                        // Sprite only: the sprite is centred and the label is hidden, for the same
                        // reason.
                        if (string.IsNullOrEmpty(label.text) && !string.IsNullOrEmpty(sprite.name))
                        {
                            base.uiBehaviour.m_Content_EnumSprite.CachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                            base.uiBehaviour.m_Content_EnumText.SetVisible(false);
                            break;
                        }
                        // Both present: they sit side by side at the caller's offsets. For
                        // example, adjust01 = -40 and adjust02 = 30 put the sprite 40 units left
                        // of the group centre and the label 30 units right of it.
                        base.uiBehaviour.m_Content_EnumSprite.CachedTransform.localPosition = new Vector3(adjust01, 0f, 0f);
                        base.uiBehaviour.m_Content_EnumText.CachedTransform.localPosition = new Vector3(adjust02, 0f, 0f);
                    }
                    break;

                case EnumUIStyle.eUIStyle_Button:
                    // The button group is shown even with a null label and sprite, in which case
                    // only its background and collider are set up.
                    base.uiBehaviour.m_Button_EnumGroup.SetVisible(true);
                    base.uiBehaviour.m_Button_EnumGroup.CachedTransform.localPosition = new Vector3(pos.x, pos.y, -5f);
                    // A null label leaves the label's current state. An empty label text is
                    // replaced by the localized "OK".
                    if (label != null)
                    {
                        base.uiBehaviour.m_Button_EnumLabel.SetVisible(true);
                        base.uiBehaviour.m_Button_EnumLabel.SetText(string.IsNullOrEmpty(label.text) ? MultiLanguageMgr.GetText("OK") : label.text);
                        base.uiBehaviour.m_Button_EnumLabel.Color = label.color;
                        base.uiBehaviour.m_Button_EnumLabel.CachedTransform.localScale = new Vector3(label.size.x, label.size.y, 1f);
                    }
                    if ((sprite != null) && !string.IsNullOrEmpty(sprite.name))
                    {
                        base.uiBehaviour.m_Button_EnumSprite.SetVisible(true);
                        base.uiBehaviour.m_Button_EnumSprite.SetSprite(sprite.name);
                        // Unlike the Sprite and Content styles, there is no RealSize fallback
                        // here: sprite.size is applied as the scale unchanged.
                        base.uiBehaviour.m_Button_EnumSprite.CachedTransform.localScale = new Vector3(sprite.size.x, sprite.size.y, 1f);
                        base.uiBehaviour.m_Button_EnumSprite.CachedTransform.localPosition = new Vector3(adjust01, 0f, 0f);
                        base.uiBehaviour.m_Button_EnumLabel.CachedTransform.localPosition = new Vector3(adjust02, 0f, 0f);
                    }
                    else
                    {
                        // Without an icon the label is centred and the icon is hidden.
                        base.uiBehaviour.m_Button_EnumLabel.CachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                        base.uiBehaviour.m_Button_EnumSprite.SetVisible(false);
                    }
                    // A null background name selects "btn_s". An empty string is passed on to
                    // SetSprite as it is.
                    if (bgSpriteName != null)
                    {
                        base.uiBehaviour.m_Button_EnumSpriteBg.SetSprite(bgSpriteName);
                    }
                    else
                    {
                        base.uiBehaviour.m_Button_EnumSpriteBg.SetSprite("btn_s");
                    }
                    // Turns the group's BoxCollider on so the button receives clicks. GetComponent
                    // must find one on the group's GameObject.
                    base.uiBehaviour.m_Button_EnumGroup.CachedGameObject.GetComponent<BoxCollider>().enabled = true;
                    // Replaces any earlier OK callback, which may be null. OnButtonOKClick reads
                    // this field when the button is clicked.
                    this.m_clickAction = clickAction;
                    base.uiBehaviour.m_Button_EnumGroup.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonOKClick));
                    break;

                // Same steps as eUIStyle_Button, but uses the left button's widgets, its callback
                // field and its handler.
                case EnumUIStyle.eUIStyle_Button_L:
                    base.uiBehaviour.m_Button_EnumGroup_L.SetVisible(true);
                    base.uiBehaviour.m_Button_EnumGroup_L.CachedTransform.localPosition = new Vector3(pos.x, pos.y, -5f);
                    if (label != null)
                    {
                        base.uiBehaviour.m_Button_EnumLabel_L.SetVisible(true);
                        base.uiBehaviour.m_Button_EnumLabel_L.SetText(string.IsNullOrEmpty(label.text) ? MultiLanguageMgr.GetText("OK") : label.text);
                        base.uiBehaviour.m_Button_EnumLabel_L.Color = label.color;
                        base.uiBehaviour.m_Button_EnumLabel_L.CachedTransform.localScale = new Vector3(label.size.x, label.size.y, 1f);
                    }
                    if ((sprite != null) && !string.IsNullOrEmpty(sprite.name))
                    {
                        base.uiBehaviour.m_Button_EnumSprite_L.SetVisible(true);
                        base.uiBehaviour.m_Button_EnumSprite_L.SetSprite(sprite.name);
                        base.uiBehaviour.m_Button_EnumSprite_L.CachedTransform.localScale = new Vector3(sprite.size.x, sprite.size.y, 1f);
                        base.uiBehaviour.m_Button_EnumSprite_L.CachedTransform.localPosition = new Vector3(adjust01, 0f, 0f);
                        base.uiBehaviour.m_Button_EnumLabel_L.CachedTransform.localPosition = new Vector3(adjust02, 0f, 0f);
                    }
                    else
                    {
                        base.uiBehaviour.m_Button_EnumLabel_L.CachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                        base.uiBehaviour.m_Button_EnumSprite_L.SetVisible(false);
                    }
                    if (bgSpriteName != null)
                    {
                        base.uiBehaviour.m_Button_EnumSpriteBg_L.SetSprite(bgSpriteName);
                    }
                    else
                    {
                        base.uiBehaviour.m_Button_EnumSpriteBg_L.SetSprite("btn_s");
                    }
                    base.uiBehaviour.m_Button_EnumGroup_L.CachedGameObject.GetComponent<BoxCollider>().enabled = true;
                    this.m_clickAction_L = clickAction;
                    base.uiBehaviour.m_Button_EnumGroup_L.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonClick_L));
                    break;

                // Right button: like the left one, except that an empty label defaults to the
                // localized "GetItForFree" and a null background defaults to "btn_s_ad".
                case EnumUIStyle.eUIStyle_Button_R:
                    base.uiBehaviour.m_Button_EnumGroup_R.SetVisible(true);
                    base.uiBehaviour.m_Button_EnumGroup_R.CachedTransform.localPosition = new Vector3(pos.x, pos.y, -5f);
                    if (label != null)
                    {
                        base.uiBehaviour.m_Button_EnumLabel_R.SetVisible(true);
                        base.uiBehaviour.m_Button_EnumLabel_R.SetText(string.IsNullOrEmpty(label.text) ? MultiLanguageMgr.GetText("GetItForFree") : label.text);
                        base.uiBehaviour.m_Button_EnumLabel_R.Color = label.color;
                        base.uiBehaviour.m_Button_EnumLabel_R.CachedTransform.localScale = new Vector3(label.size.x, label.size.y, 1f);
                    }
                    if ((sprite != null) && !string.IsNullOrEmpty(sprite.name))
                    {
                        base.uiBehaviour.m_Button_EnumSprite_R.SetVisible(true);
                        base.uiBehaviour.m_Button_EnumSprite_R.SetSprite(sprite.name);
                        base.uiBehaviour.m_Button_EnumSprite_R.CachedTransform.localScale = new Vector3(sprite.size.x, sprite.size.y, 1f);
                        base.uiBehaviour.m_Button_EnumSprite_R.CachedTransform.localPosition = new Vector3(adjust01, 0f, 0f);
                        base.uiBehaviour.m_Button_EnumLabel_R.CachedTransform.localPosition = new Vector3(adjust02, 0f, 0f);
                    }
                    else
                    {
                        base.uiBehaviour.m_Button_EnumLabel_R.CachedTransform.localPosition = new Vector3(0f, 0f, 0f);
                        base.uiBehaviour.m_Button_EnumSprite_R.SetVisible(false);
                    }
                    if (bgSpriteName != null)
                    {
                        base.uiBehaviour.m_Button_EnumSpriteBg_R.SetSprite(bgSpriteName);
                    }
                    else
                    {
                        base.uiBehaviour.m_Button_EnumSpriteBg_R.SetSprite("btn_s_ad");
                    }
                    base.uiBehaviour.m_Button_EnumGroup_R.CachedGameObject.GetComponent<BoxCollider>().enabled = true;
                    this.m_clickAction_R = clickAction;
                    base.uiBehaviour.m_Button_EnumGroup_R.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonClick_R));
                    break;

                default:
                    // Only reached for a value outside the declared enum members, for example one
                    // cast from an int. Nothing is built in that case.
                    Debug.LogError("EnumUIStyle is Wrong In CreatUI");
                    break;
            }
        }

        /// <summary>
        /// Looks up a child widget through the behaviour by path, so callers can reach elements
        /// that have no field here.
        /// </summary>
        public IXUIObject GetUIObject(string path)
        {
            return base.uiBehaviour.GetUIObject(path);
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Resets the dialog to an empty state. All four callbacks become null, every content and
        /// button group is hidden, and the close button is shown. ShowUIDlg and ShowUIDlg2 call it
        /// directly before building a layout.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            this.m_clickAction = null;
            this.m_clickAction_L = null;
            this.m_clickAction_R = null;
            this.m_closeAction = null;
            base.uiBehaviour.m_Title_EnumGroup.SetVisible(false);
            base.uiBehaviour.m_Text_EnumGroup.SetVisible(false);
            base.uiBehaviour.m_Sprite_EnumGroup.SetVisible(false);
            base.uiBehaviour.m_Content_EnumGroup.SetVisible(false);
            base.uiBehaviour.m_Button_EnumGroup.SetVisible(false);
            base.uiBehaviour.m_Button_EnumGroup_L.SetVisible(false);
            base.uiBehaviour.m_Button_EnumGroup_R.SetVisible(false);
            base.uiBehaviour.m_Button_Close.SetVisible(true);
        }

        public override void RegisterEvent()
        {
            // Only the close button's handler is registered here. The other buttons register
            // theirs in CreatUI each time they are built.
            base.uiBehaviour.m_Button_Close.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonCloseClick));
        }

        /// <summary>
        /// Call this after ShowUIDlg or ShowUIDlg2, because their OnShow call sets m_closeAction
        /// back to null.
        /// </summary>
        public void SetCloseButtonEvent(Action myEvent)
        {
            this.m_closeAction = myEvent;
        }

        /// <summary>
        /// One-button layout: a title at y 135, message text at y 40 and an OK button at y -64.
        /// Default shows the close button and NoClose hides it. Empty skips the whole layout, which
        /// leaves the shown dialog with only the close button that OnShow made visible.
        /// </summary>
        public void ShowUIDlg(EnumDlgInitStyle uiStyle = EnumDlgInitStyle.eDlgInit_Default, string strTitle = null, string strText = null, Action action = null)
        {
            this.OnShow();
            this.SetVisible(true);
            if ((uiStyle == EnumDlgInitStyle.eDlgInit_Default) || (uiStyle == EnumDlgInitStyle.eDlgInit_NoClose))
            {
                if (strTitle == null)
                {
                    strTitle = MultiLanguageMgr.GetText("Tip");
                }
                if (action == null)
                {
                    // Without an action the OK button only hides the dialog, which it has
                    // already done before the callback.
                    action = () => this.SetVisible(false);
                }
                // The title's size (50, 50) and the text's size (30, 30) become label scales in
                // CreatUI.
                this.CreatUI(EnumUIStyle.eUIStyle_Title, new Vector2(0f, 135f), new LabelInfo(strTitle, new Color(1f, 0.8627451f, 0.4f), new Vector2(50f, 50f)), null, null, null, 0, 0);
                this.CreatUI(EnumUIStyle.eUIStyle_Button, new Vector2(0f, -64f), new LabelInfo(null, Color.white, new Vector2(44f, 44f)), null, null, action, 0, 0);
                // A null or empty strText fails the Text check in CreatUI, so the message group
                // stays hidden.
                this.CreatUI(EnumUIStyle.eUIStyle_Text, new Vector2(0f, 40f), new LabelInfo(strText, new Color32(0xe3, 100, 0x88, 0xff), new Vector2(30f, 30f)), null, null, null, 0, 0);
                // Runs after the CreatUI calls so that the close button's final visibility depends
                // only on uiStyle.
                base.uiBehaviour.m_Button_Close.SetVisible(uiStyle != EnumDlgInitStyle.eDlgInit_NoClose);
            }
        }

        /// <summary>
        /// Two-button layout: the left button sits at x -110 and the right one at x 110, both at y
        /// -64, under the same title and text positions as ShowUIDlg. The Empty style again leaves
        /// only the close button.
        /// </summary>
        public void ShowUIDlg2(EnumDlgInitStyle uiStyle = EnumDlgInitStyle.eDlgInit_Default, string strTitle = null, string strText = null, string btnStr1 = null, string btnStr2 = null, Action action1 = null, Action action2 = null)
        {
            this.OnShow();
            this.SetVisible(true);
            if ((uiStyle == EnumDlgInitStyle.eDlgInit_Default) || (uiStyle == EnumDlgInitStyle.eDlgInit_NoClose))
            {
                // Null actions become hide calls, so each button stays functional. The handlers
                // have already hidden the dialog before these run.
                if (action1 == null)
                {
                    action1 = () => this.SetVisible(false);
                }
                if (action2 == null)
                {
                    action2 = () => this.SetVisible(false);
                }
                // strTitle is not defaulted here. A null or empty title still shows the localized
                // "Tip", through the fallback in CreatUI.
                this.CreatUI(EnumUIStyle.eUIStyle_Title, new Vector2(0f, 135f), new LabelInfo(strTitle, new Color(1f, 0.8627451f, 0.4f), new Vector2(50f, 50f)), null, null, null, 0, 0);
                // Null button texts become the localized "OK" on the left and "GetItForFree" on
                // the right. The left background is passed as "btn_s" and the right one falls back
                // to "btn_s_ad".
                this.CreatUI(EnumUIStyle.eUIStyle_Button_L, new Vector2(-110f, -64f), new LabelInfo(btnStr1, Color.white, new Vector2(44f, 44f)), null, "btn_s", action1, 0, 0);
                this.CreatUI(EnumUIStyle.eUIStyle_Button_R, new Vector2(110f, -64f), new LabelInfo(btnStr2, Color.white, new Vector2(44f, 44f)), null, null, action2, 0, 0);
                this.CreatUI(EnumUIStyle.eUIStyle_Text, new Vector2(0f, 40f), new LabelInfo(strText, new Color32(0xe3, 100, 0x88, 0xff), new Vector2(30f, 30f)), null, null, null, 0, 0);
                base.uiBehaviour.m_Button_Close.SetVisible(uiStyle != EnumDlgInitStyle.eDlgInit_NoClose);
            }
        }

        public override string fileName
        {
            get
            {
                return "DlgTip";
            }
        }

        public override int layer
        {
            get
            {
                return -8;
            }
        }

        /// <summary>
        /// Text, colour and scale for a label element. CreatUI applies size as the label's x/y
        /// scale.
        /// </summary>
        public class LabelInfo
        {
            public string text;
            public Color color;
            public Vector2 size;

            public LabelInfo(string _text)
            {
                this.text = _text;
                this.color = Color.white;
                // The constructors without a size leave it at zero, and CreatUI applies that as
                // the label scale without a fallback.
                this.size = Vector2.zero;
            }

            public LabelInfo(string _text, Color _color)
            {
                this.text = _text;
                this.color = _color;
                this.size = Vector2.zero;
            }

            public LabelInfo(string _text, Vector2 _size)
            {
                this.text = _text;
                this.color = Color.white;
                this.size = _size;
            }

            public LabelInfo(string _text, Color _color, Vector2 _size)
            {
                this.text = _text;
                this.color = _color;
                this.size = _size;
            }
        }

        /// <summary>
        /// Default builds the layout with a close button, NoClose builds it without one, and Empty
        /// builds nothing.
        /// </summary>
        public enum EnumDlgInitStyle
        {
            eDlgInit_Default,
            eDlgInit_NoClose,
            eDlgInit_Empty
        }

        /// <summary>
        /// Selects which group CreatUI fills. Button, Button_L and Button_R each have their own
        /// widgets and callback.
        /// </summary>
        public enum EnumUIStyle
        {
            eUIStyle_Title,
            eUIStyle_Text,
            eUIStyle_Sprite,
            eUIStyle_Content,
            eUIStyle_Button,
            eUIStyle_Button_L,
            eUIStyle_Button_R
        }

        /// <summary>
        /// Sprite name and scale for a sprite element. A zero size asks the Sprite and Content
        /// styles to use the sprite's RealSize.
        /// </summary>
        public class SpriteInfo
        {
            public string name;
            public Vector2 size;

            public SpriteInfo(string _name)
            {
                this.name = _name;
                this.size = Vector2.zero;
            }

            public SpriteInfo(string _name, Vector2 _size)
            {
                this.name = _name;
                this.size = _size;
            }
        }
    }
}
