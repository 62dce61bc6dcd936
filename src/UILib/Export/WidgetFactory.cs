using System;
using System.Collections.Generic;
using UnityEngine;
using Client.UI.UICommon;

namespace UILib.Export
{
    /// <summary>
    /// Makes stand-alone widgets for behaviours whose view lacks a node: the widget sits on its
    /// own object outside every dialog, so calls on it work but show nothing.
    /// </summary>
    public static class WidgetFactory
    {
        private static readonly Dictionary<Type, Type> s_dicWidgetTypes = new Dictionary<Type, Type>
        {
            { typeof(IXUIButton), typeof(XUIButton) },
            { typeof(IXUILabel), typeof(XUILabel) },
            { typeof(IXUISprite), typeof(XUISprite) },
            { typeof(IXUIPicture), typeof(XUIPicture) },
            { typeof(IXUIGroup), typeof(XUIGroup) },
            { typeof(IXUIList), typeof(XUIList) },
            { typeof(IXUIListItem), typeof(XUIListItem) },
            { typeof(IXUISlider), typeof(XUISlider) },
            { typeof(IXUICheckBox), typeof(XUICheckBox) },
        };

        public static T CreateWidget<T>() where T : class, IXUIObject
        {
            Type widgetType = s_dicWidgetTypes[typeof(T)];
            GameObject go = new GameObject(widgetType.Name);
            return go.AddComponent(widgetType) as T;
        }
    }
}
