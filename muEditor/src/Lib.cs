using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace CynoVik
{
    /// <summary>
    /// Logging class for muCap. To be instanced somewhere early. Writes to log file and console.
    /// Uses 5 levels.
    /// </summary>
    public class Log : IDisposable
    {
        private System.IO.StreamWriter sLog;
        private ErrLevel fileLogLevel = ErrLevel.Log;
        private ErrLevel consoleLogLevel = ErrLevel.Warning;

        //DEBUG
        public static void DebugThreadID(string caller)
        {
            int tid = Thread.CurrentThread.ManagedThreadId;
            System.Diagnostics.Trace.WriteLine(caller + " called from thread " + tid);
        }

        public static void DebugSyncContext(string caller)
        {
            if (SynchronizationContext.Current == null)
                System.Diagnostics.Trace.WriteLine(caller + " sync context is null");
            else
                System.Diagnostics.Trace.WriteLine(caller + " sync context is " + SynchronizationContext.Current);
        }

        public static DialogResult MsgBoxYN(string msg)
        {
            return MessageBox.Show(msg, "muCap Info", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
        }

        public static DialogResult MsgBoxErr(string msg)
        {
            return MessageBox.Show(msg, "muCap Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult MsgBoxErrYN(string msg)
        {
            return MessageBox.Show(msg, "muCap Error", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
        }

        public static DialogResult MsgBoxErrRetryCancel(string msg)
        {
            return MessageBox.Show(msg, "muCap Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult MsgBoxWarnYN(string msg)
        {
            return MessageBox.Show(msg, "muCap Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Enumeration of log level numbers.
        /// </summary>
        public enum ErrLevel
        {
            Critical = 0,
            Warning = 1,
            Log = 2,
            Debug = 3,
            DebugDeep = 4
        }

        public enum ErrCodes
        {
            Success = 0,
            ErrOther = -1
        }

        /// <summary>
        /// Gets or sets the log level in logfile only. The closer to Critical, the more important the message is considered.
        /// </summary>
        public ErrLevel LogLevelFile
        {
            set
            {
                fileLogLevel = value;
                debug("File log level set to: " + fileLogLevel.ToString());
            }
            get
            {
                return fileLogLevel;
            }
        }

        /// <summary>
        /// Gets or sets the log level in console only. The closer to Critical, the more important the message is considered.
        /// </summary>
        public ErrLevel LogLevelConsole
        {
            set
            {
                consoleLogLevel = value;
                debug("Console log level set to: " + consoleLogLevel.ToString());
            }
            get
            {
                return consoleLogLevel;
            }
        }


        /// <summary>
        /// Creates logging instance, logs to file "mucaplog.log", starts appending to it, and sets log levels to default.
        /// </summary>
        public Log() : this("mucaplog.log")
        {
        }

        /// <summary>
        /// Creates Log instance, logs to <paramref name="logFilePath"/>, starts appending to it, and sets log levels to default.
        /// </summary>
        public Log(string logFilePath) : this(logFilePath, true)
        {
        }

        /// <summary>
        /// Creates log instance. Use this if you plan to log each session separately (always unique filename) or to start a new log file.
        /// See also <seealso cref="Log(String)"/>.
        /// </summary>
        /// <param name="logFilePath">Full path to log file.</param>
        /// <param name="append">Whether should append to the file (set to true) or start a new one (set to false). In both cases a separator line and the current log levels are written first.</param>
        public Log(string logFilePath, bool append)
        {
            sLog = new StreamWriter(logFilePath, append);
            sLog.AutoFlush = true;
            error("================================================");
            error("Logging started on default levels. (Logfile: " + fileLogLevel.ToString() + ", Console: " + consoleLogLevel.ToString() + ")");
        }

        ~Log()
        {
        }

        /// <summary>
        /// Closes the log file, so it can be opened again.
        /// </summary>
        public void Dispose()
        {
            sLog.Dispose();
        }

        private String enToStr(ErrLevel level)
        {
            String result = "n/a";
            switch (level)
            {
                case ErrLevel.Critical: result = "ERR"; break;
                case ErrLevel.Warning: result = "WAR"; break;
                case ErrLevel.Log: result = "LOG"; break;
                case ErrLevel.Debug: result = "DEB"; break;
                case ErrLevel.DebugDeep: result = "DE2"; break;
            }
            return result;
        }

        private void writeToConsole(String text)
        {
            Console.WriteLine(text);
        }

        /// <summary>
        /// Writes message with "error" ({@code Critical}) error log level. Log level is interpreted similarly to Linux syslog, with these differencies: {@code Warning}
        /// level is used to log conditions that may be considered undesirable, but are not nesessary incorrect or anyhow fatal,
        /// and {@code Debug} and {@code DebugDeep} are used to log.. well, debugging information.
        /// </summary>
        /// <param name="text">Message to log.</param>
        public void error(String text)
        {
            write(Log.ErrLevel.Critical, text);
        }

        /// <summary>
        /// Writes message with "warn" {@code Warning} error log level. Log level is interpreted similarly to Linux syslog, with these differencies: {@code Warning}
        /// level is used to log conditions that may be considered undesirable, but are not nesessary incorrect or anyhow fatal,
        /// and {@code Debug} and {@code DebugDeep} are used to log.. well, debugging information.
        /// </summary>
        /// <param name="text">Message to log.</param>
        public void warn(String text)
        {
            write(Log.ErrLevel.Warning, text);
        }

        /// <summary>
        /// Writes message with "log" {@code Log} error log level. Log level is interpreted similarly to Linux syslog, with these differencies: {@code Warning}
        /// level is used to log conditions that may be considered undesirable, but are not nesessary incorrect or anyhow fatal,
        /// and {@code Debug} and {@code DebugDeep} are used to log.. well, debugging information.
        /// </summary>
        /// <param name="text">Message to log.</param>
        public void log(String text)
        {
            write(Log.ErrLevel.Log, text);
        }

        /// <summary>
        /// Writes message with "debug" {@code Debug} error log level. Log level is interpreted similarly to Linux syslog, with these differencies: {@code Warning}
        /// level is used to log conditions that may be considered undesirable, but are not nesessary incorrect or anyhow fatal,
        /// and {@code Debug} and {@code DebugDeep} are used to log.. well, debugging information.
        /// </summary>
        /// <param name="text">Message to log.</param>
        public void debug(String text)
        {
            write(Log.ErrLevel.Debug, text);
        }

        /// <summary>
        /// Writes message with "debugdeep" {@code DebugDeep} error log level. Log level is interpreted similarly to Linux syslog, with these differencies: {@code Warning}
        /// level is used to log conditions that may be considered undesirable, but are not nesessary incorrect or anyhow fatal,
        /// and {@code Debug} and {@code DebugDeep} are used to log.. well, debugging information.
        /// </summary>
        /// <param name="text">Message to log.</param>
        public void debugdeep(String text)
        {
            write(Log.ErrLevel.DebugDeep, text);
        }

        /// <summary>
        /// Writes message to log file and console with specified error level.
        /// </summary>
        /// <param name="text">Message to log.</param>
        /// <param name="level">Error level. See <see cref="ErrLevel"/>.</param>
        public void write(ErrLevel level ,String text)
        {
            if (level <= fileLogLevel)
            {
                String dt_str = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ff") + "|" + enToStr(level) + "| " + text;
                sLog.WriteLine(dt_str);
            }
            if (level <= consoleLogLevel)
            {
                String cons = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ff | ") + text;
                writeToConsole(cons);
            }
        }
    }

    /// <summary>
    /// Class providing static messages for display in Windows interface. 
    /// Keeping all messages in one place keeps them consistent.
    /// </summary>
    public static class CapMessages
    {
        public static String get(String key)
        {
            return get(key, "e_knf " + key);
        }

        public static String get(String key, String defaultValue)
        {
            if (messages.ContainsKey(key))
                return messages[key];
            return defaultValue;
        }

        private static Dictionary<string, string> messages = new Dictionary<string, string>() {
            {"eError", "Error!" },
			{"eExiting", "Exiting programme."},
            {"eLoggerNullRef", "Problem loading logging instance."}
            ,{ "newkey", "newtext"} //the newtext that will be returned for key newkey
        };

        public static string eError = get("eError");
        public static string eExiting = get("eExiting");
    }
}
