/*
 * Checks what Log writes, and where, for a given set of appSettings and SolmetixTraceSwitch level.
 * Each test passes its settings to LogDomain.Run, whose delegate logs inside a fresh AppDomain and
 * hands back a string, usually Log.FullyQualifiedLogFileName or text it read there, which the test
 * then checks in its own domain. Text-file tests read the file straight from the temporary folder
 * once the domain is gone. Event-log tests wrap their work in WithEventLog, so the entries land in
 * that same folder. The lines checked have the form "[LEVEL] type message", with an exception's
 * message appended after the text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Solmetix.Logger;
using Xunit;

namespace Solmetix.Tests
{
    /// <summary>
    /// Log reads its settings once per AppDomain, so each configuration runs in an AppDomain of
    /// its own (LogDomain). The event log is Mono's local one, in a folder of the test's.
    /// </summary>
    public class LoggerTests
    {
        /// <summary>
        /// Logs one line at each of the five levels and returns the file name Log resolved, so
        /// callers can check the path. The fatal call carries an exception whose message should
        /// follow the text. The warn text holds braces to show that a plain message is not treated
        /// as a format string. The object cast on the info call binds it to the overload taking an
        /// object message, not the format overload used further down.
        /// </summary>
        private static string LogAllLevels()
        {
            Log.LogFatal("fatal line", new InvalidOperationException("fatal cause"), typeof(LoggerTests));
            Log.LogError("error line", typeof(LoggerTests));
            Log.LogWarn("warn line {braces}", typeof(LoggerTests));
            Log.LogInfo((object)"info line", typeof(LoggerTests));
            Log.LogDebug("debug line", typeof(LoggerTests));
            return Log.FullyQualifiedLogFileName;
        }

        /// <summary>
        /// Reads every entry of the named event log; the tests index the result expecting the
        /// earliest entry first.
        /// </summary>
        private static EventLogEntry[] Entries(string logName)
        {
            return new EventLog(logName).Entries.Cast<EventLogEntry>().ToArray();
        }

        /// <summary>
        /// The variable is process-wide, so the child AppDomains created by LogDomain.Run see it as
        /// well. The finally clears it before the folder holding the log is deleted, so later tests
        /// go back to the default event log.
        /// </summary>
        private static void WithEventLog(Action<TempFolder> test)
        {
            using (TempFolder folder = new TempFolder())
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder.Combine("eventlog"));
                try
                {
                    test(folder);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
                }
            }
        }

        [Fact]
        public void TextFileGetsOneLineALevelInTheConfiguredFile()
        {
            using (TempFolder folder = new TempFolder())
            {
                string directory = folder.Combine("logs/new");
                // The nested directory does not exist yet, so Log has to create both levels before
                // it writes.
                string fileName = LogDomain.Run(folder, new Dictionary<string, string> { { "LogFileDirectory", directory }, { "LogFileName", "app.log" } }, "Verbose", LogAllLevels);

                // The reported name is joined with a backslash, while the file itself is read back
                // through Path.Combine.
                Assert.Equal(directory + "\\app.log", fileName);
                string[] lines = File.ReadAllLines(Path.Combine(directory, "app.log"));
                // On the fatal line the exception's message follows the text after a space.
                Assert.Contains(lines, l => l.Contains("[FATAL] Solmetix.Tests.LoggerTests fatal line fatal cause"));
                Assert.Contains(lines, l => l.Contains("[ERROR] Solmetix.Tests.LoggerTests error line"));
                Assert.Contains(lines, l => l.Contains("[WARN] Solmetix.Tests.LoggerTests warn line {braces}"));
                Assert.Contains(lines, l => l.Contains("[INFO] Solmetix.Tests.LoggerTests info line"));
                Assert.Contains(lines, l => l.Contains("[DEBUG] Solmetix.Tests.LoggerTests debug line"));
            }
        }

        [Fact]
        public void TheSwitchAtErrorWritesOnlyFatalAndErrorLines()
        {
            using (TempFolder folder = new TempFolder())
            {
                // No LogFileName is given, so the default SolmetixLog.txt in the configured
                // directory is expected.
                string fileName = LogDomain.Run(folder, new Dictionary<string, string> { { "LogFileDirectory", folder.Path } }, "Error", LogAllLevels);

                Assert.Equal(folder.Path + "\\SolmetixLog.txt", fileName);
                string log = File.ReadAllText(folder.Combine("SolmetixLog.txt"));
                // The regex picks out each bracketed level in file order, so this also checks that
                // nothing below Error got through and that the fatal line came first.
                Assert.Equal(new[] { "[FATAL]", "[ERROR]" }, Regex.Matches(log, @"\[[A-Z]+\]").Cast<Match>().Select(m => m.Value));
            }
        }

        [Fact]
        public void AFullFileIsRolledAndOnlyTheNewestFilesAreKept()
        {
            using (TempFolder folder = new TempFolder())
            {
                // The existing app.log starts at exactly 1024 * 1024 bytes. With MaxLogFileSize
                // set to 1, the test expects the first line still to be appended to it. The second
                // write should then find it too large, roll it to a timestamped name and start a
                // fresh app.log.
                File.WriteAllBytes(folder.Combine("app.log"), new byte[1024 * 1024]);
                // Three older rolled files, for days 1 to 3 both in name and in last write time.
                // Together with app.log and the newly rolled file they exceed MaxNumberOfLogs of
                // 3.
                foreach (int day in new[] { 1, 2, 3 })
                {
                    string old = folder.Combine("app2020010" + day + "_000000.log");
                    File.WriteAllText(old, "old");
                    File.SetLastWriteTime(old, new DateTime(2020, 1, day));
                }
                Dictionary<string, string> settings = new Dictionary<string, string>
                {
                    { "LogFileDirectory", folder.Path }, { "LogFileName", "app.log" }, { "MaxLogFileSize", "1" }, { "MaxNumberOfLogs", "3" }
                };

                // The body returns null, so nothing is carried back; all checks read the folder
                // after the domain unloads.
                LogDomain.Run(folder, settings, "Info", () =>
                {
                    Log.LogInfo((object)"last line before the roll", typeof(LoggerTests));
                    Log.LogInfo((object)"first line after the roll", typeof(LoggerTests));
                    return null;
                });

                // Sorting by name puts app.log first, since '.' sorts before the digits. Next
                // comes the newest old file, then the just-rolled one, whose timestamp is later.
                string[] files = Directory.GetFiles(folder.Path, "app*").Select(Path.GetFileName).OrderBy(n => n).ToArray();
                // Three files remain, because the two oldest old files were removed and app.log
                // plus two rolled files meet the limit of 3.
                Assert.Equal(3, files.Length);
                Assert.Equal("app.log", files[0]);
                Assert.Equal("app20200103_000000.log", files[1]);
                // The pattern accepts six to eight digits after the underscore for the rolled
                // file's time part.
                Assert.Matches(@"^app\d{8}_\d{6,8}\.log$", files[2]);
                Assert.Contains("first line after the roll", File.ReadAllText(folder.Combine("app.log")));
                // The line written before the roll must be the last thing in the rolled file, so
                // nothing was lost or duplicated across the switch.
                Assert.EndsWith("last line before the roll" + Environment.NewLine, File.ReadAllText(folder.Combine(files[2])));
            }
        }

        [Fact]
        public void ConsoleSinkWritesToStandardOutputAndNoneWritesNothing()
        {
            using (TempFolder folder = new TempFolder())
            {
                // Console.SetOut and the extra trace listener both run inside the child domain,
                // whose statics are its own, so the redirection ends when LogDomain unloads it.
                // The three captures are joined with '|' and split apart again, which works
                // because none of the messages holds that character.
                Func<string> logToConsole = () =>
                {
                    StringWriter output = new StringWriter();
                    StringWriter own = new StringWriter();
                    Console.SetOut(output);
                    Trace.Listeners.Add(new TextWriterTraceListener(own));
                    Log.LogError("to the console", typeof(LoggerTests));
                    // This overload takes no type, so its line has no type name after the level.
                    Log.LogInfo("info to the console");
                    Trace.TraceInformation("own trace");
                    return output + "|" + own + "|" + Log.FullyQualifiedLogFileName;
                };

                string[] console = LogDomain.Run(folder, new Dictionary<string, string> { { "LogTraceListener", "console" } }, "Info", logToConsole).Split('|');
                string[] none = LogDomain.Run(folder, new Dictionary<string, string> { { "LogTraceListener", "None" } }, "Info", logToConsole).Split('|');

                Assert.Contains("[ERROR] Solmetix.Tests.LoggerTests to the console", console[0]);
                Assert.Contains("[INFO] info to the console", console[0]);
                // Log's console output and the Trace class stay apart: direct trace output never
                // reaches the console writer.
                Assert.DoesNotContain("own trace", console[0]);
                // Exactly one match shows the trace message reached the added listener once, and
                // the next check shows none of Log's lines went there.
                Assert.Single(Regex.Matches(console[1], "own trace"));
                Assert.DoesNotContain("to the console", console[1]);
                // Concatenation turns null into nothing, so this holds whether the console sink
                // reports a null or an empty file name.
                Assert.Equal("", console[2]);
                // With None, nothing is written to the console and no file name is reported, while
                // ordinary trace output behaves exactly as in the console run.
                Assert.Equal(new[] { "", console[1], "" }, none);
            }
        }

        [Fact]
        public void ThreadsLoggingAtOnceLoseNoLine()
        {
            using (TempFolder folder = new TempFolder())
            {
                string log = LogDomain.Run(folder, new Dictionary<string, string> { { "LogFileDirectory", folder.Path } }, "Info", () =>
                {
                    // Four hundred lines from parallel threads go through Log at once. The file is
                    // read back before the domain unloads, and the count below expects every line
                    // to appear whole.
                    Parallel.For(0, 400, i => Log.LogInfo((object)("line " + i), typeof(LoggerTests)));
                    return File.ReadAllText(Log.FullyQualifiedLogFileName);
                });

                Assert.Equal(400, Regex.Matches(log, @"\[INFO\] Solmetix\.Tests\.LoggerTests line \d+").Count);
            }
        }

        [Fact]
        public void EventLogSinkWritesToTheConfiguredLogOrElseToSolmetix()
        {
            WithEventLog(folder =>
            {
                // Logs one error and one warning; at level Warning both pass the switch.
                Func<string> logTwo = () =>
                {
                    Log.LogError("error entry", typeof(LoggerTests));
                    Log.LogWarn("warn entry", typeof(LoggerTests));
                    return Log.FullyQualifiedLogFileName;
                };

                // With the event log as the sink there is no log file, so the returned name is
                // null, and the entries go to the log named by EventLogName.
                Assert.Null(LogDomain.Run(folder, new Dictionary<string, string> { { "LogTraceListener", "EventLog" }, { "EventLogName", "DataCards" } }, "Warning", logTwo));
                // Without EventLogName, the entries go to a log named Solmetix, which is checked
                // below.
                LogDomain.Run(folder, new Dictionary<string, string> { { "LogTraceListener", "EventLog" } }, "Warning", logTwo);

                foreach (string logName in new[] { "DataCards", "Solmetix" })
                {
                    EventLogEntry[] entries = Entries(logName);
                    // Each log holds exactly the two entries of its own run, error first, each
                    // with the matching entry type.
                    Assert.Equal(2, entries.Length);
                    Assert.Equal(EventLogEntryType.Error, entries[0].EntryType);
                    Assert.Contains("[ERROR] Solmetix.Tests.LoggerTests error entry", entries[0].Message);
                    Assert.Equal(EventLogEntryType.Warning, entries[1].EntryType);
                    Assert.Contains("[WARN] Solmetix.Tests.LoggerTests warn entry", entries[1].Message);
                }
            });
        }

        [Fact]
        public void FormattedInfoGoesThroughTheSwitchToTheConfiguredSink()
        {
            using (TempFolder folder = new TempFolder())
            {
                // LogFileDirectory alone, with no LogTraceListener, leaves the text file as the
                // sink.
                string result = LogDomain.Run(folder, new Dictionary<string, string> { { "LogFileDirectory", folder.Path } }, "Info", () =>
                {
                    StringWriter output = new StringWriter();
                    Console.SetOut(output);
                    Log.LogInfo("{0} of {1} cards read", 3, 4);
                    return output + "|" + File.ReadAllText(Log.FullyQualifiedLogFileName);
                });

                // A leading '|' means the console writer stayed empty, so the formatted line went
                // only to the file.
                Assert.StartsWith("|", result);
                // The arguments 3 and 4 are put into the format string before the line is written.
                Assert.Contains("[INFO] 3 of 4 cards read", result);
            }
        }

        [Fact]
        public void ADirectoryThatCannotBeCreatedIsReportedOnceAndWritesFailQuietly()
        {
            WithEventLog(folder =>
            {
                // A plain file named "file" makes file/logs impossible to create as a directory.
                File.WriteAllText(folder.Combine("file"), "");
                // Both errors pass the Error switch but cannot be written. The delegate still
                // returns normally, so Log does not throw to its caller.
                string result = LogDomain.Run(folder, new Dictionary<string, string> { { "LogFileDirectory", folder.Combine("file/logs") } }, "Error", () =>
                {
                    Log.LogError("not written", typeof(LoggerTests));
                    Log.LogError("not written either", typeof(LoggerTests));
                    return "returned";
                });

                Assert.Equal("returned", result);
                Assert.False(File.Exists(folder.Combine("file/logs/SolmetixLog.txt")));
                // The failure is reported to the Application event log only once, with the process
                // name as source, even though two writes failed.
                EventLogEntry entry = Assert.Single(Entries("Application"));
                Assert.Equal(Process.GetCurrentProcess().ProcessName, entry.Source);
                Assert.StartsWith("An error occurred while attempting to create an Solmetix log record: ", entry.Message);
            });
        }

        [Fact]
        public void BuildingASolmetixExceptionLogsOneErrorUnderItsType()
        {
            using (TempFolder folder = new TempFolder())
            {
                // Only the constructors are called; each is expected to log one error on creation.
                string log = LogDomain.Run(folder, new Dictionary<string, string> { { "LogFileDirectory", folder.Path } }, "Error", () =>
                {
                    System.Exception inner = new InvalidOperationException("inner cause");
                    new Solmetix.Exception.CompressionException("compression failed");
                    new Solmetix.Exception.EncryptionException("encryption failed", inner);
                    new Solmetix.Exception.ModemCommissioningException("modem failed");
                    new Solmetix.Exception.RDASException("rdas failed", inner);
                    new Solmetix.Exception.RTPException("rtp failed");
                    new Solmetix.Exception.DataAccessException("data access failed");
                    new Solmetix.Exception.UdfEncodingException("udf failed");
                    new Solmetix.Exception.SolmetixNetException("net failed", inner);
#pragma warning disable 618
                    // The obsolete constructor, with its warning 618 silenced, logs under its own
                    // exception type like the rest.
                    new Solmetix.Exception.SecurityException("old security failed");
#pragma warning restore 618
                    // This constructor takes a type, and its line is logged under that type
                    // instead of the exception's.
                    new Solmetix.Exception.SecurityException("security failed", typeof(LoggerTests));
                    // Its Message is the text with " Param=" and the parameter name appended, the
                    // same form its logged line takes.
                    Solmetix.Exception.ArgumentException argument = new Solmetix.Exception.ArgumentException("Bad value", "id");
                    return argument.Message + "|" + File.ReadAllText(Log.FullyQualifiedLogFileName);
                });

                string[] expected =
                {
                    "CompressionException compression failed", "EncryptionException encryption failed inner cause",
                    "ModemCommissioningException modem failed", "RDASException rdas failed inner cause", "RTPException rtp failed",
                    "DataAccessException data access failed", "UdfEncodingException udf failed", "SolmetixNetException net failed inner cause",
                    "SecurityException old security failed", "ArgumentException Bad value Param=id"
                };
                Assert.StartsWith("Bad value Param=id|", log);
                // Eleven error lines are expected: the ten in expected plus the one logged under
                // LoggerTests. The three built with inner have the inner message appended.
                Assert.Equal(11, Regex.Matches(log, @"\[ERROR\]").Count);
                Assert.All(expected, e => Assert.Contains("[ERROR] Solmetix.Exception." + e, log));
                Assert.Contains("[ERROR] Solmetix.Tests.LoggerTests security failed", log);
            }
        }
    }
}
