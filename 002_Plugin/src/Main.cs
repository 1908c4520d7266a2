using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.BeInTouch
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            Log.Information("Plugin started.");
        }

        /// <summary>
        /// Closes the logger so the batched HTTP and Sentry events leave before the host unloads the
        /// plug-in.
        /// </summary>
        public static void Stop()
        {
            Log.CloseAndFlush();
        }
    }
}
