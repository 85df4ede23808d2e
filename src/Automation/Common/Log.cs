using System;
using System.Diagnostics;

namespace Automation.Common
{
    /// <summary>
    /// The program's log: one line per entry, written to the trace listeners, with the module and
    /// the kind of entry in front of the message.
    /// </summary>
    public static class Log
    {
        public enum Modules
        {
            Controller,
            DataIntegrity,
            Editor,
            EXPERTWINDOW,
            Grid,
            IDE,
            Management,
            ProvidersModule,
            UI,
            Viewer,
            WCKEYPEDITOR,
            usercontrol,
        }

        public enum LogTypes
        {
            Error,
            ERROR,
            exception,
        }

        public static void Write(Modules module, LogTypes logType, string message, string details, Exception ex)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + module + "] " + logType + ": " + message;
            if (!string.IsNullOrEmpty(details))
                line += " (" + details + ")";
            if (ex != null)
                line += " - " + ex.GetType().Name + ": " + ex.Message;
            Trace.WriteLine(line);
        }
    }
}
