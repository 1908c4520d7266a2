// Stand-in for the host's plugin API, which no registry serves: only what the plug-in calls. The
// host sets PluginContext before it creates the plug-in.
using System;
using Resto.Front.Api.Data.Organization;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    public interface ILog
    {
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
    }

    public interface IOperationService
    {
        Terminal GetHostTerminal();
        TerminalsGroup GetHostTerminalsGroup();
        Restaurant GetHostRestaurant();
    }

    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static IOperationService Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// The host checks this licence module; the stand-in neither checks, grants nor skips it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
        }
    }
}

namespace Resto.Front.Api.Data.Organization
{
    public sealed class Terminal
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class TerminalsGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class Restaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
        public string CompanyName { get; set; }
        public Guid DepartmentId { get; set; }
    }
}
