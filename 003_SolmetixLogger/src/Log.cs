using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Threading;
using System.Configuration;

namespace Solmetix.Logger
{
    /// <summary>
    /// Static logging facade; the static constructor reads app settings once and picks a single
    /// sink (text file, event log, console or none) that every Log* call uses for the life of the
    /// process.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Null unless text-file logging was selected and the switch was not Off when the static
        /// constructor ran.
        /// </summary>
        public static string FullyQualifiedLogFileName
        {
            get { return fQLogFileName; }
        }

        private const string DEFAULT_LOG_NAME = "Solmetix";
        private const string DEFAULT_LOG_FILE_NAME = "SolmetixLog.txt";
        /// <summary>
        /// Megabytes; a file is rolled once its whole-megabyte size reaches this value.
        /// </summary>
        private const int DEFAULT_TEXT_LOG_SIZE = 10;
        /// <summary>
        /// Upper bound on files matching the log name pattern, counting the live file, kept after a
        /// roll.
        /// </summary>
        private const int DEFAULT_NUMBER_TEXT_LOGS = 10;
        private static string logFileDir;
        private static string fQLogFileName;
        private static int maxLogFileSize;
        private static int maxNumberOfLogFiles;

        private static TraceListenerType confLogListenerType;
        private static TraceListener[] listeners = null;
        private static TextWriterTraceListener fileLogTL = null;
        private static EventLogTraceListener eventTL = null;
        private static ConsoleTraceListener consoleTL = null;
        /// <summary>
        /// Held from BeginTrace to EndTrace, since both work on the shared fields and the global
        /// Trace.Listeners.
        /// </summary>
        private static readonly object traceLock = new object();

        /// <summary>
        /// Set by the first internal failure and never reset, so at most one failure entry per
        /// process reaches the event log.
        /// </summary>
        private static bool anErrorOccurred = false;

        private static TraceSwitch traceSwitch;

        /// <summary>
        /// Parsed case-insensitively from the LogTraceListener setting; None means nothing is
        /// written.
        /// </summary>
        private enum TraceListenerType { TextWriter, EventLog, Console, None }

        /// <summary>
        /// Any exception thrown here would make the type unusable for the rest of the process, so
        /// each step catches its own failures and falls back to a default.
        /// </summary>
        static Log()
        {
            // create our trace switch
            traceSwitch = new TraceSwitch("SolmetixTraceSwitch", "Solmetix Trace Switch", "Error");

            // establish default log file directory here
            string defaultFileLogDir = System.Environment.GetEnvironmentVariable("ALLUSERSPROFILE") + @"\Documents\Obtedex\Solmetix";
            // The concatenation always appends a path, so this is never empty and the PUBLIC
            // fallback never runs; a missing ALLUSERSPROFILE gives a path that starts with a
            // backslash instead.
            if (String.IsNullOrEmpty(defaultFileLogDir))
            {
                defaultFileLogDir = System.Environment.GetEnvironmentVariable("PUBLIC") + @"\Documents\Obtedex\Solmetix";
            }
    
            // initialize
            try
            {
                // default to text file logging unless app.config specifies otherwise
                confLogListenerType = (TraceListenerType)Enum.Parse(typeof(TraceListenerType), ConfigurationManager.AppSettings.Get("LogTraceListener"), true);
            }
            catch (Exception)
            {
                // Reached when the setting is missing, since Enum.Parse throws on null, or when it
                // names no member; file logging becomes the default.
                confLogListenerType = TraceListenerType.TextWriter;
            }

            // Only the branch for the selected sink runs, and none runs when the switch is Off, so
            // the other listeners and file settings stay null or zero.
            try
            {
                // does the event log listener exist?
                if (confLogListenerType == TraceListenerType.EventLog && traceSwitch.Level != TraceLevel.Off)
                {
                    // try to check for an event log name specified in the app.config
                    bool eventListenerExists = false;
                    string eventListenerName = String.Empty;

                    // A null or unusable configured name falls through to the Solmetix log and then
                    // to the Application log.
                    try
                    {
                        // CheckAndCreateEventLog returns false for a null or empty name, so a
                        // missing setting drops straight to the fallbacks.
                        eventListenerName = System.Configuration.ConfigurationManager.AppSettings.Get("EventLogName");
                        eventListenerExists = CheckAndCreateEventLog(eventListenerName);
                    }
                    catch
                    {
                        // try the default below
                    }

                    if (!eventListenerExists)
                    {
                        // try to check for an Solmetix Log
                        eventListenerExists = CheckAndCreateEventLog(DEFAULT_LOG_NAME);
                        if (eventListenerExists)
                        {
                            eventListenerName = DEFAULT_LOG_NAME;
                        }

                        if (!eventListenerExists)
                        {
                            // try to check for the Application Log
                            eventListenerExists = CheckAndCreateEventLog("Application");
                            if (eventListenerExists)
                            {
                                eventListenerName = "Application";
                            }
                        }
                    }

                    // An EventLogTraceListener built from a log name writes under that name as its
                    // source.
                    if (eventListenerExists)
                    {
                        // create an event log listener
                        eventTL = new EventLogTraceListener(eventListenerName);
                    }
                    else
                    {
                        // With no usable event log every later call writes nothing, since
                        // BeginTrace adds no listener for None.
                        confLogListenerType = TraceListenerType.None;
                    }

                }
                // if we're not logging to the event log, default to writing to a file
                else if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.Level != TraceLevel.Off)
                {
                    // A relative directory is resolved against the current working directory by
                    // the DirectoryInfo created below.
                    logFileDir = System.Configuration.ConfigurationManager.AppSettings.Get("LogFileDirectory");
                    if (String.IsNullOrEmpty(logFileDir))
                    {
                        logFileDir = defaultFileLogDir;
                    }

                    DirectoryInfo logFileDirInfo = new DirectoryInfo(logFileDir);

                    // Make sure the log file directory exists if tracing is enabled
                    if (traceSwitch.Level != TraceLevel.Off)
                    {
                        // A create failure is reported once and ignored; the first write will then
                        // fail when it opens the file.
                        EnsureDirectory(logFileDirInfo);
                    }

                    // Now we know the directory exists, find out what the defined log file name is,
                    // and establish the Fully Qualified Log File name and hold on to it
                    string logFileName = System.Configuration.ConfigurationManager.AppSettings.Get("LogFileName") ?? string.Empty;
                    if (String.IsNullOrEmpty(logFileName))
                    {
                        logFileName = DEFAULT_LOG_FILE_NAME;
                    }
                    // For example, a directory of C:\Logs and the default name give
                    // C:\Logs\SolmetixLog.txt.
                    Log.fQLogFileName = logFileDirInfo.FullName + @"\" + logFileName;

                    // Capture all of our other log file specific configuration information.
                    maxLogFileSize = ConvertStringNumberToInt(System.Configuration.ConfigurationManager.AppSettings.Get("MaxLogFileSize"));
                    if (maxLogFileSize <= 0)
                    {
                        maxLogFileSize = DEFAULT_TEXT_LOG_SIZE;
                    }
                    // Parsed and defaulted the same way as the size limit.
                    maxNumberOfLogFiles = ConvertStringNumberToInt(System.Configuration.ConfigurationManager.AppSettings.Get("MaxNumberOfLogs"));
                    if (maxNumberOfLogFiles <= 0)
                    {
                        maxNumberOfLogFiles = DEFAULT_NUMBER_TEXT_LOGS;
                    }
                }
                // if we're not logging to the event log and not good old fashioned file logging then we must be
                // logging to the console, so prepare to do so!
                else if (confLogListenerType == TraceListenerType.Console && traceSwitch.Level != TraceLevel.Off)
                {
                    consoleTL = new ConsoleTraceListener();
                }
            }
            catch (Exception ex)
            {
                // Only this one exception is reported; later settings keep whatever values were
                // already assigned.
                WriteOnceToEventLog(ex);
            }
        }

        /// <summary>
        /// Log exception
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="ex">exception</param>
        /// <param name="type">calling class</param>
        [Obsolete("LogException is deprecated; use LogError or LogFatal instead")]
        public static void LogException(object msg, Exception ex, Type type)
        {
            LogError(msg, ex, type);
        }

        /// <summary>
        /// Log exception
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="type">calling class</param>
        [Obsolete("LogException is deprecated; use LogError or LogFatal instead")]
        public static void LogException(object msg, Type type)
        {
            LogError(msg, type);
        }

        /// <summary>
        /// Log exception
        /// </summary>
        /// <param name="msg">message</param>
        [Obsolete("LogException is deprecated; use LogError or LogFatal instead")]
        public static void LogException(object msg)
        {
            // Always resolves to Log itself, never to the caller, so messages from this overload
            // name Log as their source type.
            Type type = MethodBase.GetCurrentMethod().DeclaringType;
            LogError(msg, type);
        }

        /// <summary>
        /// Log warning
        /// </summary>
        /// <param name="msg">message</param>
        [Obsolete("LogWarning is deprecated; use LogWarn instead")]
        public static void LogWarning(object msg)
        {
            Type type = MethodBase.GetCurrentMethod().DeclaringType;
            LogWarn(msg, type);
        }

        /// <summary>
        /// Log info
        /// </summary>
        /// <param name="msg">message</param>
        [Obsolete("This version of LogInfo is deprecated; use a version of LogInfo that will accept a type as an argument instead")]
        public static void LogInfo(object msg)
        {
            Type type = MethodBase.GetCurrentMethod().DeclaringType;
            LogInfo(msg, type);
        }

        /// <summary>
        /// Log fatal
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="ex">exception</param>
        /// <param name="type">calling class</param>
        public static void LogFatal(object msg, Exception ex, Type type)
        {
            try
            {
                // TraceError is true at the Error, Warning, Info and Verbose switch levels.
                if (traceSwitch.TraceError)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    // BeginTrace swaps in the sink and EndTrace restores the earlier listeners, one
                    // thread at a time; EndTrace runs even when the write fails.
                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[FATAL]", msg, ex, type);
                            Trace.TraceError(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteOnceToEventLog(e);
            }

            // A failure while rolling, such as the file being missing or locked, is reported by
            // FileNeedsRolled and RollFile, not thrown to the caller.
            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceError)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log error
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="type">calling class</param>
        public static void LogError(object msg, Type type)
        {
            try
            {
                if (traceSwitch.TraceError)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[ERROR]", msg, type);
                            Trace.TraceError(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteOnceToEventLog(ex);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceError)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log error
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="ex">exception</param>
        /// <param name="type">calling class</param>
        public static void LogError(object msg, Exception ex, Type type)
        {
            try
            {
                if (traceSwitch.TraceError)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[ERROR]", msg, ex, type);
                            Trace.TraceError(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteOnceToEventLog(e);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceError)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log warning
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="type">calling class</param>
        public static void LogWarn(object msg, Type type)
        {
            try
            {
                // TraceWarning is true at the Warning level and higher.
                if (traceSwitch.TraceWarning)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[WARN]", msg, type);
                            Trace.TraceWarning(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteOnceToEventLog(ex);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceWarning)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log warning
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="ex">exception</param>
        /// <param name="type">calling class</param>
        public static void LogWarn(object msg, Exception ex, Type type)
        {
            try
            {
                if (traceSwitch.TraceWarning)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[WARN]", msg, ex, type);
                            Trace.TraceWarning(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteOnceToEventLog(e);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceWarning)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log information
        /// </summary>
        /// <param name="msg">message</param>
        public static void LogInfo(string msg)
        {
            try
            {
                if (traceSwitch.TraceInfo)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            // The type is null here, so the formatted line carries no source type.
                            string message = FormatMessage("[INFO]", msg, null);
                            Trace.TraceInformation(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteOnceToEventLog(ex);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceInfo)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log information formatted message
        /// </summary>
        /// <param name="msg">message</param>
        public static void LogInfo(string format, params object[] arg)
        {
            // Throws FormatException out of the method when the format does not match arg, because
            // this call is outside the try.
            string msg = string.Format(format, arg);
            LogInfo(msg);
        }

        /// <summary>
        /// Log information
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="type">calling class</param>
        public static void LogInfo(object msg, Type type)
        {
            try
            {
                if (traceSwitch.TraceInfo)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[INFO]", msg, type);
                            Trace.TraceInformation(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteOnceToEventLog(ex);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceInfo)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log information
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="ex">exception</param>
        /// <param name="type">calling class</param>
        public static void LogInfo(object msg, Exception ex, Type type)
        {
            try
            {
                if (traceSwitch.TraceInfo)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[INFO]", msg, ex, type);
                            Trace.TraceInformation(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteOnceToEventLog(e);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceInfo)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log debug
        /// </summary>
        /// <param name="msg">message</param>
        public static void LogDebug(object msg, Type type)
        {
            try
            {
                // Only the Verbose switch level enables debug output.
                if (traceSwitch.TraceVerbose)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[DEBUG]", msg, type);
                            // Debug lines go out through TraceInformation; only the [DEBUG] tag
                            // separates them from info lines.
                            Trace.TraceInformation(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteOnceToEventLog(ex);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceVerbose)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Log debug
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="ex">exception</param>
        /// <param name="type">calling class</param>
        public static void LogDebug(object msg, Exception ex, Type type)
        {
            try
            {
                if (traceSwitch.TraceVerbose)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[DEBUG]", msg, ex, type);
                            Trace.TraceInformation(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteOnceToEventLog(e);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceVerbose)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Produces lines such as "2024-01-05 14:03:22.117 +01:00 User: DOMAIN\jdoe [ERROR] Foo.Bar
        /// text", with the exception message and stack trace after it on a new line.
        /// </summary>
        private static string FormatMessage(string msgType, object msg, Exception ex, Type type)
        {
            // Empty when the thread principal is unauthenticated, which leaves "User: " with
            // nothing after it.
            string currentUserName = Thread.CurrentPrincipal.Identity.Name;

            // K adds the local offset, so lines written before and after a daylight saving change
            // stay in order.
            string message = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff K");
            message += string.Format(" User: {0}", currentUserName);
            message += (string.IsNullOrEmpty(msgType)) ? string.Empty : string.Format(" {0}", msgType);
            message += (type == null) ? string.Empty : string.Format(" {0}", type.ToString());
            message += (msg == null) ? string.Empty : string.Format(" {0}", msg.ToString());
            message += (ex == null) ? string.Empty : string.Format(" {0}\n{1}", ex.Message, ex.StackTrace);

            return message;
        }

        private static string FormatMessage(string msgType, object msg, Type type)
        {
            return FormatMessage(msgType, msg, null, type);
        }

        private static void WriteToEventLog(string message, EventLogEntryType severity)
        {
            try
            {
                string eventSourceName = string.Empty;
                string eventLogName = DEFAULT_LOG_NAME;

                // The indexer returns null for a missing key, which selects the process name; an
                // empty configured value is used as it is.
                if (System.Configuration.ConfigurationManager.AppSettings["EventSourceName"] != null)
                {
                    eventSourceName = System.Configuration.ConfigurationManager.AppSettings["EventSourceName"];
                }
                else
                {
                    // If no source is configured use process name 
                    eventSourceName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                }

                if (System.Configuration.ConfigurationManager.AppSettings["EventLogName"] != null)
                {
                    eventLogName = System.Configuration.ConfigurationManager.AppSettings["EventLogName"];
                }

                // Placeholder order differs from argument order: {3} is the log name, {4} the
                // source, {1} the message and {2} the newline.
                string logMessage = "{0} - {3}|{4}: {1}{2}";

                Console.WriteLine(string.Format(logMessage, DecodeEventSeverityEnum(severity), message, Environment.NewLine, eventLogName, eventSourceName));

                // Writing with a source that is not registered may try to register it, which needs
                // administrative rights; any failure is swallowed.
                using (EventLog log = new EventLog(eventLogName, Environment.MachineName, eventSourceName))
                {
                    log.WriteEntry(message, severity);
                }
            }
            catch
            {
                // ignore
            }
        }

        private static string DecodeEventSeverityEnum(EventLogEntryType severity)
        {
            switch (severity)
            {
                case (EventLogEntryType.Error): return "Error";
                case (EventLogEntryType.FailureAudit): return "Failure Audit";
                case (EventLogEntryType.Information): return "Information";
                case (EventLogEntryType.SuccessAudit): return "Success Audit";
                case (EventLogEntryType.Warning): return "Warning";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Event ID used only for the single internal-failure entry.
        /// </summary>
        private enum EventLogEventId
        {
            CouldNotWriteToApplicationLog = 40000
        }

        /// <summary>
        /// Checks for existence of logName and creates it if not found (when possible).
        /// </summary>
        /// <param name="logName">the name of the log file</param>
        /// <returns>whether or not we determined the existence or created the logName specified</returns>
        private static bool CheckAndCreateEventLog(string logName)
        {
            bool success = false;

            if (!String.IsNullOrEmpty(logName))
            {
                try
                {
                    // does the log exist?
                    if (!EventLog.Exists(logName))
                    {
                        // The source is the process name, so hosts with the same executable name
                        // share a source.
                        string eventSourceName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

                        // maybe the source name already exists but is registered to a different log
                        if (EventLog.SourceExists(eventSourceName))
                        {
                            // A source belongs to one log, so it is unregistered from the old log
                            // before being bound to the new one.
                            EventLog.DeleteEventSource(eventSourceName);
                        }

                        // create the log
                        success = CreateEventLog(logName, eventSourceName);

                    }
                    else // logName exists
                    {
                        success = true;
                    }
                }
                catch // unsure if Exists or DeleteEventSource can throw an exception or not, otherwise
                {
                    // however this eventLog wasn't successful, let the original caller deal with it
                }
            }

            return success;
        }

        /// <summary>
        /// Creates new log with specified name and source if it doesn't already exist.
        /// </summary>
        /// <param name="logName">the name of the log to create 
        /// (i.e., Patient Follow-up</param>
        /// <param name="source">the source for the new log
        /// (i.e., "Patient Follow-up Service"</param>
        /// <returns></returns>
        private static bool CreateEventLog(string logName, string source)
        {
            bool success = false;
            try
            {
                EventSourceCreationData sourceData = new EventSourceCreationData(source, logName);
                EventLog.CreateEventSource(sourceData);

                success = true;
            }
            catch
            {
                // success will return as false
            }
            return success;
        }

        private static void BeginTrace()
        {
            // A copy of the global collection, which EndTrace puts back.
            listeners = new TraceListener[Trace.Listeners.Count];
            Trace.Listeners.CopyTo(listeners, 0);
            Trace.Listeners.Clear();

            if (confLogListenerType == TraceListenerType.TextWriter)
            {
                // A file is opened in append mode on every call and closed in EndTrace, so no
                // handle is held between messages.
                fileLogTL = new TextWriterTraceListener(File.Exists(fQLogFileName) ? new StreamWriter(fQLogFileName, true) : File.CreateText(fQLogFileName));
                Trace.Listeners.Add(fileLogTL);
            }
            else if (confLogListenerType == TraceListenerType.EventLog)
            {
                Trace.Listeners.Add(eventTL);
            }
            else if (confLogListenerType == TraceListenerType.Console)
            {
                Trace.Listeners.Add(consoleTL);
            }
        }

        /// <summary>
        /// Removes the sink that BeginTrace added, and puts back the listeners it found.
        /// </summary>
        private static void EndTrace()
        {
            // fileLogTL is null when BeginTrace could not open the file.
            if (confLogListenerType == TraceListenerType.TextWriter && fileLogTL != null)
            {
                Trace.Listeners.Remove(fileLogTL);
                // Disposing the listener also closes the StreamWriter and releases the file so
                // RollFile can rename it.
                fileLogTL.Dispose();
                fileLogTL = null;
            }
            else if (confLogListenerType == TraceListenerType.EventLog)
            {
                Trace.Listeners.Remove(eventTL);
            }
            else if (confLogListenerType == TraceListenerType.Console)
            {
                Trace.Listeners.Remove(consoleTL);
            }

            Trace.Listeners.AddRange(listeners);
        }

        /// <summary>
        /// Log fatal
        /// </summary>
        /// <param name="msg">message</param>
        /// <param name="type">calling class</param>
        public static void LogFatal(object msg, Type type)
        {
            try
            {
                if (traceSwitch.TraceError)
                {
                    string logMsg = string.Empty;
                    if (msg != null)
                    {
                        logMsg = msg.ToString();
                    }

                    lock (traceLock)
                    {
                        try
                        {
                            BeginTrace();
                            string message = FormatMessage("[FATAL]", msg, type);
                            Trace.TraceError(message);
                            Trace.Flush();
                        }
                        finally
                        {
                            EndTrace();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteOnceToEventLog(e);
            }

            if (confLogListenerType == TraceListenerType.TextWriter && traceSwitch.TraceError)
            {
                if (FileNeedsRolled(Log.fQLogFileName, maxLogFileSize))
                {
                    RollFile(Log.fQLogFileName, maxNumberOfLogFiles);
                }
            }
        }

        /// <summary>
        /// Logs under the process name as source, not the configured one; the flag is set before
        /// the write, so a failed write is still never retried.
        /// </summary>
        private static void WriteOnceToEventLog(Exception ex)
        {
            // make sure we only call the Event Log once in the event of a series
            // of errors
            if (!anErrorOccurred)
            {
                anErrorOccurred = true;

                try
                {
                    using (EventLog log = new EventLog())
                    {
                        log.Source = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                        log.WriteEntry("An error occurred while attempting to create an Solmetix log record: " + ex.Message, EventLogEntryType.Error, (int)EventLogEventId.CouldNotWriteToApplicationLog);
                    }
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }
        #region File Logging Helpers

        /// <summary>
        /// Determines if the specified log file exceeds our maximum size (in megabytes) specified
        /// </summary>
        /// <param name="fQFileName">path to the log file in question</param>
        /// <param name="maxFileSize">max file size allowed (in megabytes)</param>
        /// <returns>flag indicating whether or not the log file exceeds the max file size</returns>
        private static bool FileNeedsRolled(string fQFileName, int maxFileSize)
        {
            try
            {
                FileInfo info = new FileInfo(fQFileName);
                return (ConvertBytesToMegaBytes(info.Length) >= maxFileSize);
            }
            catch (Exception e)
            {
                // A log file that could not be created has nothing to roll.
                WriteOnceToEventLog(e);
                return false;
            }
        }

        /// <summary>
        /// Returns -1 on bad text; Convert.ToInt32 turns null into 0, and both values are treated
        /// as unset by the callers.
        /// </summary>
        private static int ConvertStringNumberToInt(string number)
        {
            try
            {
                return Convert.ToInt32(number);
            }
            catch
            {
                return -1;
            }
        }

        private static int ConvertBytesToMegaBytes(long bytes)
        {
            const int ONE_MEGABYTE = 1024 * 1024;
            long calcValue = bytes / ONE_MEGABYTE;
            return Convert.ToInt32(calcValue);
        }

        /// <summary>
        /// Performs a "Roll" on the Specified File to rename the current file to include a data/time stamp
        /// as a meas to prevent log files from growing out of control
        /// </summary>
        /// <param name="fQFileName">path to the log file you wish to roll</param>
        /// <param name="maxNumberOfFiles">the maximum number of log files we wish to keep</param>
        private static void RollFile(string fQFileName, int maxNumberOfFiles)
        {
            int numberOfFiles;
            FileInfo oldestFile;
            FileInfo currentLogFile = new FileInfo(fQFileName);

            string thisFileName = currentLogFile.Name;

            // For example, SolmetixLog.txt rolled at 14:03:22.17 becomes
            // SolmetixLog20240105_14032217.txt; FF drops trailing zeros, so name lengths vary.
            string timeStamp = DateTime.Now.ToString("yyyyMMdd_HHmmssFF");

            if (thisFileName.Contains("."))
            {
                // Cuts at the first dot, so "my.app.log" becomes the prefix "my".
                thisFileName = thisFileName.Substring(0, thisFileName.IndexOf("."));
            }

            try
            {
                currentLogFile.MoveTo(currentLogFile.Directory + @"\" + thisFileName + timeStamp + (currentLogFile.Name.Contains(".") ? currentLogFile.Extension : string.Empty));
            }
            catch (Exception e)
            {
                // A locked file is rolled by a later call.
                WriteOnceToEventLog(e);
                return;
            }

            GetDirectoryInfo(fQFileName, out numberOfFiles, out oldestFile);

            bool keepGoing = true;
            // The live file was just renamed, so the count holds only rolled files; stopping at
            // maxNumberOfFiles - 1 leaves room for the next live file.
            while (numberOfFiles > (maxNumberOfFiles - 1) && oldestFile != null && keepGoing != false)
            {
                try
                {
                    oldestFile.Delete();
                }
                catch
                {
                    // if there was a problem deleting the file, avoid an ugly crash
                    keepGoing = false;
                }

                GetDirectoryInfo(fQFileName, out numberOfFiles, out oldestFile);
            }
        }

        /// <summary>
        /// Provides directory related information based upon the specified log file 
        /// </summary>
        /// <param name="fQFileName">the log file of interest</param>
        /// <param name="numberOfFiles">the number of log files that exist in the log file directory</param>
        /// <param name="oldestFile">the oldest log file in the log file directory</param>
        private static void GetDirectoryInfo(string fQFileName, out int numberOfFiles, out FileInfo oldestFile)
        {
            FileInfo currentLogFile = new FileInfo(fQFileName);

            DirectoryInfo dirInfo = new DirectoryInfo(currentLogFile.Directory.ToString());

            // throw an exception if the directory doesn't exist
            if (!(dirInfo.Exists))
            {
                throw new Exception("Directory doesn't exist");
            }

            string thisFileName = currentLogFile.Name;
            if (thisFileName.Contains("."))
            {
                thisFileName = thisFileName.Substring(0, thisFileName.IndexOf("."));
            }
            // The prefix wildcard also matches unrelated files whose names start with the same
            // text, so they are counted and can be deleted.
            FileInfo[] fi = dirInfo.GetFiles(thisFileName + "*" + currentLogFile.Extension, SearchOption.TopDirectoryOnly);
            numberOfFiles = 0;
            // Only files written before the current time can be chosen as the oldest, so a file
            // with a future timestamp is counted but never deleted.
            DateTime oldFile = DateTime.Now; //start with today's date
            oldestFile = null;
            int oldFileCompare;
            foreach (FileInfo file in fi)
            {
                if (file.Name.Contains(thisFileName))
                {
                    numberOfFiles++;

                    oldFileCompare = DateTime.Compare(file.LastWriteTime, oldFile);
                    if (oldFileCompare == -1)
                    {
                        oldFile = file.LastWriteTime;
                        oldestFile = file;
                    }
                }
            }
        }
        #endregion File Logging Helpers

        /// <summary>
        /// Failures are reported once rather than thrown, so the static constructor can go on.
        /// </summary>
        private static void EnsureDirectory(DirectoryInfo dirInfo)
        {
            if (!(dirInfo.Exists))
            {
                try
                {
                    dirInfo.Create();
                }
                catch (Exception e)
                {
                    WriteOnceToEventLog(e);
                }
            }
        }
    }
}
