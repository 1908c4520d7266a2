// Does the host's part and no more: sets the host's log and operations, creates the plug-in, then
// disposes it.
using System;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            PluginContext.Log = new ConsoleLog();
            PluginContext.Operations = new Operations();
            // Creating the plug-in and disposing it at once means one run covers both its start
            // and its stop.
            new Plugin.EntryPoint().Dispose();
        }
    }

    internal sealed class ConsoleLog : ILog
    {
        public void Info(string message) => Console.WriteLine("INFO " + message);

        public void Warn(string message) => Console.WriteLine("WARN " + message);

        public void Error(string message) => Console.WriteLine("ERROR " + message);

        /// <summary>
        /// Unlike the test log, this overload prints the exception's whole ToString text, not only
        /// its message.
        /// </summary>
        public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + " " + exception);
    }

    internal sealed class Operations : IOperationService
    {
        /// <summary>
        /// The ids are new on each run, so nothing should depend on them staying the same between
        /// runs. The terminal is named after this machine.
        /// </summary>
        private readonly Terminal terminal = new Terminal { Id = Guid.NewGuid(), Name = Environment.MachineName };
        private readonly TerminalsGroup terminalsGroup = new TerminalsGroup { Id = Guid.NewGuid(), Name = "Main hall" };
        private readonly Restaurant restaurant = new Restaurant
        {
            Name = "Restaurant",
            DepartmentCode = "1",
            CompanyName = "Company",
            DepartmentId = Guid.NewGuid(),
        };

        /// <summary>
        /// Each getter returns the same instance on every call.
        /// </summary>
        public Terminal GetHostTerminal() => terminal;

        public TerminalsGroup GetHostTerminalsGroup() => terminalsGroup;

        public Restaurant GetHostRestaurant() => restaurant;
    }
}
