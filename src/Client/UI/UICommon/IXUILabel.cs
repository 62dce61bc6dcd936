using UnityEngine;

namespace Client.UI.UICommon
{
    public interface IXUILabel : IXUIObject
    {
        // The text is kept as given, colour codes like [FFDC66]..[-] included.
        void SetText(string strText);
        string GetText();
        Color Color { get; set; }
    }
}
