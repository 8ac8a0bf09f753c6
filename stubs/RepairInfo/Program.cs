// Stands in for the repair-information server: start with `mono RepairInfo.exe http://127.0.0.1:PORT/`.
using System;
using System.Threading;

namespace RepairInfo
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8085/";
            RepairInfoServer.Start(prefix);
            Console.WriteLine("RepairInfo listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
