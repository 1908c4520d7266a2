/*
 * Tests the plug-in end to end through a recording host log: a normal start, a failed start,
 * stopping, and the sink that maps Serilog levels onto the host's log methods. Each test installs
 * its own RecordingLog and Operations into PluginContext, so it sees only its own entries. An
 * entry is the host method's name followed by the message, so whole sequences can be compared in
 * one assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.BeInTouch.App.Helpers.Config;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;
using Serilog;
using Serilog.Events;
using Xunit;

namespace Plugin.Tests
{
    /// <summary>
    /// One class for every test that touches the static PluginContext and Serilog's Log, so xunit
    /// does not run them side by side.
    /// </summary>
    public class PluginTests
    {
        private readonly RecordingLog log = new RecordingLog();
        private readonly Operations operations = new Operations();

        /// <summary>
        /// xunit builds a new instance for each test, so each test starts with no entries and a new
        /// terminal id.
        /// </summary>
        public PluginTests()
        {
            PluginContext.Log = log;
            PluginContext.Operations = operations;
        }

        [Fact]
        public void StartLogsThroughTheHostWithTokenAndTerminal()
        {
            using (new EntryPoint())
            {
                // The template is given no arguments, so the expected output can only match if the
                // plug-in's logger supplies Token and TerminalId itself. The ":l" format writes
                // the strings without quotes.
                Log.Information("{Token:l} {TerminalId:l}");
                var token = BeInTouchConfigHelper.Load("market").Token;
                // Exactly two entries are expected: the start message first, then the rendered
                // line.
                Assert.Equal(new[] { "Info Plugin started.", $"Info {token} {operations.Terminal.Id}" }, log.Entries);
            }
        }

        [Fact]
        public void FailedStartIsLoggedAndRethrown()
        {
            var config = Path.Combine(AppContext.BaseDirectory, "Config", "market.json");
            // Moving the config aside makes loading it fail. The finally block puts it back so
            // later tests still find it.
            File.Move(config, config + ".away");
            try
            {
                var e = Assert.Throws<FileNotFoundException>(() => new EntryPoint());
                // "Error m m" matches the two-argument Error overload called with the exception's
                // message as its text.
                Assert.Equal(new[] { $"Error {e.Message} {e.Message}" }, log.Entries);
            }
            finally
            {
                File.Move(config + ".away", config);
            }
        }

        [Fact]
        public void StopClosesTheLoggerAndTellsTheHost()
        {
            // Dispose is the step under test. The write after it must no longer reach the host
            // log.
            new EntryPoint().Dispose();
            Log.Information("after stop");
            Assert.Equal("Info Plugin stopped.", log.Entries.Last());
            Assert.DoesNotContain("Info after stop", log.Entries);
        }

        [Fact]
        public void IikoSinkRoutesEachLevelToTheHostLog()
        {
            // Setting the minimum level to Verbose lets every level reach the sink, so the whole
            // mapping is exercised.
            var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger();
            var exception = new Exception("boom");
            foreach (LogEventLevel level in Enum.GetValues(typeof(LogEventLevel)))
            {
                logger.Write(level, level.ToString());
                logger.Write(level, exception, level.ToString());
            }

            // For each level, the plain write comes before the write with an exception. Only at
            // Error does the exception text appear, giving "Error Error boom". Verbose, Debug and
            // Fatal all land on Warn.
            Assert.Equal(new[]
            {
                "Warn Verbose", "Warn Verbose", "Warn Debug", "Warn Debug",
                "Info Information", "Info Information", "Warn Warning", "Warn Warning",
                "Error Error", "Error Error boom", "Warn Fatal", "Warn Fatal",
            }, log.Entries);
        }

        private sealed class RecordingLog : ILog
        {
            public readonly List<string> Entries = new List<string>();

            public void Info(string message) => Entries.Add("Info " + message);

            public void Warn(string message) => Entries.Add("Warn " + message);

            public void Error(string message) => Entries.Add("Error " + message);

            /// <summary>
            /// Only the exception's message is recorded, which is why expected entries end in a
            /// bare message such as "boom".
            /// </summary>
            public void Error(string message, Exception exception) => Entries.Add($"Error {message} {exception.Message}");
        }

        private sealed class Operations : IOperationService
        {
            public readonly Terminal Terminal = new Terminal { Id = Guid.NewGuid() };

            public Terminal GetHostTerminal() => Terminal;

            public TerminalsGroup GetHostTerminalsGroup() => null;

            public Restaurant GetHostRestaurant() => null;
        }
    }
}
