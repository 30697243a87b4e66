// Stand-in for the NovelMedicalStation host's NovelLogManagement library: writes the line
// through log4net (to the console unless the host has configured log4net).
using log4net;
using log4net.Config;

namespace NovelLogManagement
{
    public enum Log4NetLevel
    {
        Error,
    }

    public static class NovelLog
    {
        static NovelLog()
        {
            if (!LogManager.GetRepository().Configured)
            {
                BasicConfigurator.Configure();
            }
        }

        public static void WriteLog(Log4NetLevel level, string module, string className, string format, params object[] args)
        {
            ILog log = LogManager.GetLogger(module + "." + className);
            if (level == Log4NetLevel.Error)
            {
                log.ErrorFormat(format, args);
            }
        }
    }
}
