/*
 * Plugin entry point for the Resto front host. The constructor first sets up a global Serilog
 * logger, then calls Main.Run and passes it the subscriptions stack. The logger adds the config
 * token, terminal and release properties to each event and writes to an HTTP endpoint, Sentry and
 * the host sink. Dispose calls Main.Stop, then empties the stack, logging each error and going on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.BeInTouch;
using Plugin.BeInTouch.App.Helpers.Config;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Data.Organization;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(61040018)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Passed to Main.Run; Dispose pops it, so items are disposed in the reverse of the order
        /// they were pushed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions = new Stack<IDisposable>();

        public EntryPoint()
        {
            try
            {
                InitializeComponents();
                Main.Run(subscriptions);
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
                // Rethrown after logging so the failure still reaches the host that constructs the
                // plugin.
                throw;
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
        }

        private static void InitializeLogger()
        {
            // The token from the "market" config goes both into every event's properties and into
            // the Sentry default tags.
            var token = BeInTouchConfigHelper.Load("market").Token;
            // When the host reports no terminal, the null-conditional leaves terminalId null
            // rather than throwing.
            var terminalId = PluginContext.Operations.GetHostTerminal()?.Id.ToString();

            // The HTTP sink gets no byte limit on its queue and sends at most 1000 events per
            // batch.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("Token", token)
                .Enrich.WithProperty("TerminalId", terminalId)
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo.Http(Consts.ElkUrl, queueLimitBytes: null, logEventsInBatchLimit: 1000)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = "https://PUBLIC_KEY@sentry.vendor.example/PROJECT_ID";
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 200;
                    item.Environment = "market";
                    item.Release = Consts.ReleaseVersion;

                    // Information and above are kept only as breadcrumbs; Warning and above are
                    // sent as Sentry events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;

                    item.DefaultTags.Add("Token", token);
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Each lookup is null-conditional, so a missing terminal, group or restaurant adds a null
        /// tag value instead of throwing.
        /// </summary>
        private static void AddIikoTags(Sentry.Serilog.SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal?.Name);

            var terminalGroup = PluginContext.Operations.GetHostTerminalsGroup();
            item.DefaultTags.Add("TerminalsGroupId", terminalGroup?.Id.ToString());
            item.DefaultTags.Add("TerminalsGroupName", terminalGroup?.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant?.Name);
            item.DefaultTags.Add("DepartmentCode", restaurant?.DepartmentCode);
            item.DefaultTags.Add("CompanyName", restaurant?.CompanyName);
            item.DefaultTags.Add("DepartmentId", restaurant?.DepartmentId.ToString());
        }

        public void Dispose()
        {
            try
            {
                // Errors here are logged and swallowed so that the subscriptions below are still
                // disposed.
                Main.Stop();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }
            while (subscriptions.Any())
            {
                var disposable = subscriptions.Pop();
                // Each disposal has its own try, so one that throws does not stop the rest from
                // being disposed.
                try
                {
                    disposable.Dispose();
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
