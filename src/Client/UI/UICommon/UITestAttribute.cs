using System;

namespace Client.UI.UICommon
{
    /// <summary>
    /// Marks a dialog behaviour; carries no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UITestAttribute : Attribute
    {
    }
}
