using System;
using System.Collections.Generic;
using Plugin.Extension;
using Resto.Front.Api;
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

        public PluginTests()
        {
            PluginContext.Log = log;
        }

        [Fact]
        public void IikoSinkRoutesEachLevelToTheHostLog()
        {
            var logger = new LoggerConfiguration().MinimumLevel.Verbose().WriteTo.IikoSink().CreateLogger();
            var exception = new Exception("boom");
            foreach (LogEventLevel level in Enum.GetValues(typeof(LogEventLevel)))
            {
                logger.Write(level, level.ToString());
                logger.Write(level, exception, level.ToString());
            }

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

            public void Error(string message, Exception exception) => Entries.Add($"Error {message} {exception.Message}");
        }
    }
}
