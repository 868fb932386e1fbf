using System;

namespace OutlookAddin2.Tests
{
    public static class Program
    {
        // Mono 6.8 can abort at shutdown after the runner returns; leaving through Environment.Exit avoids it.
        public static int Main(string[] args)
        {
            int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
            Environment.Exit(result);
            return result;
        }
    }
}
