/*
 * Writes one uniquely marked line through each Logger call, then finds it in the application log
 * file, the service log file, a copy of the log and the event log. The random mark keeps entries
 * from earlier runs from matching.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using AlleTia.Commons;
using Xunit;

namespace AlleTia.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void WritesApplicationServiceAndExceptionLogsAndEventLog()
        {
            var mark = Guid.NewGuid().ToString("N");
            // The log folder is created first so the file writes have a place to go.
            Directory.CreateDirectory(Path.GetDirectoryName(Logger.LogFilePath));
            Logger.WriteInApplicactionLog("app " + mark);
            Logger.WriteInOperationLog("op " + mark);
            Logger.WriteExceptionInLog(new InvalidOperationException("boom " + mark), "ctx " + mark);
            Logger.WriteInServiceLog("svc " + mark);

            var log = File.ReadAllText(Logger.LogFilePath);
            // Application and operation lines carry an 18-digit number in parentheses right before
            // their text.
            Assert.Matches(@"\(\d{18}\)app " + mark, log);
            Assert.Matches(@"\(\d{18}\)op " + mark, log);
            Assert.Contains("Error: ctx " + mark + "; Descripción técnica del error:", log);
            Assert.Contains("boom " + mark, log);
            // Each service log line is expected to start on a new line.
            Assert.Contains(Environment.NewLine + "svc " + mark, File.ReadAllText(Logger.ServiceLogFilePath));

            var copy = Logger.GetLogCopy();
            Assert.Contains("app " + mark, File.ReadAllText(copy));

            // Writing needs the event source registered under this log name.
            if (!EventLog.SourceExists("Welvenix Service"))
                EventLog.CreateEventSource("Welvenix Service", "Welvenix Respaldos");
            Logger.WriteInformationInEventLog("info " + mark);
            Logger.WriteExceptionInEventLog(new Exception("fail " + mark), "event");
            var entries = new EventLog("Welvenix Respaldos").Entries.Cast<EventLogEntry>().ToList();
            Assert.Contains(entries, e => e.Message == "info " + mark && e.EntryType == EventLogEntryType.Information);
            // An exception entry is the context, " --- ", then the exception message.
            Assert.Contains(entries, e => e.Message == "event --- fail " + mark && e.EntryType == EventLogEntryType.Error);
        }
    }
}
