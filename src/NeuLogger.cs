/*
 * Passes info and error messages to one log4net logger named after this class. Its static
 * constructor first applies log4net's basic console configuration, so the messages go to standard
 * output.
 */
using System;
using log4net;
using log4net.Config;

namespace MedicalManage.Common.Log4Net
{
    public static class NeuLogger
    {
        private static readonly ILog Log;

        static NeuLogger()
        {
            BasicConfigurator.Configure();
            Log = LogManager.GetLogger(typeof(NeuLogger));
        }

        public static void Info(string message)
        {
            Log.Info(message);
        }

        public static void Error(string message)
        {
            Log.Error(message);
        }

        public static void Error(string message, Exception e)
        {
            Log.Error(message, e);
        }
    }
}
