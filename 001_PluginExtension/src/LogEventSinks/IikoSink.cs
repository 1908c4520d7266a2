/*
 * Forwards Serilog events to the iiko Front API plugin log, mapping each event's level onto that
 * log's Error, Info or Warn call.
 */
using System;
using Resto.Front.Api;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.Extension.LogEventSinks
{
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage(_formatProvider);
            // This check must run before the plain Error branch below, or the exception would be
            // dropped from the log.
            if (logEvent.Level == LogEventLevel.Error && logEvent.Exception != null)
            {
                PluginContext.Log.Error(message, logEvent.Exception);
                return;
            }

            if (logEvent.Level == LogEventLevel.Error)
            {
                PluginContext.Log.Error(message);
                return;
            }

            if (logEvent.Level == LogEventLevel.Information)
            {
                PluginContext.Log.Info(message);
                return;
            }

            // All other levels fall through here, so Verbose, Debug, Warning and Fatal events are
            // all written as warnings.
            PluginContext.Log.Warn(message);
        }
    }
}
