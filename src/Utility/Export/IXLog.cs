/*
 * Three-level logging contract, implemented by Logger and returned by XLog.
 */
namespace Utility.Export
{
    public interface IXLog
    {
        void Debug(string message);
        void Error(string message);
        void Fatal(string message);
    }
}
