// Stand-in for the instrument program's shell that loads this plug-in: its system log, handed on to NLog.
namespace SolroRel.Log
{
    public enum LogTypeEnum
    {
        System_Maintain,
        SYS,
        BUSINESS
    }

    public static class LogManager
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetLogger("SystemLog");

        public static void Enqueue2SystemLog(LogTypeEnum type, string message)
        {
            Logger.Info("{0}: {1}", type, message);
        }
    }
}
