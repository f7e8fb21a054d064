// Runs the checking stand-in server (see CheckingServer) until Enter is pressed.
// Usage: CheckingServer.exe [port]   (default port 5871; listens on 127.0.0.1 only; capiUrl: ws://127.0.0.1:<port>/freews)
using System;

namespace CheckingServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5871;
            using (var server = new CheckingServer(port))
            {
                server.Start();
                Console.WriteLine("Checking stand-in listening on " + server.CapiUrl);
                Console.ReadLine();
            }
            return 0;
        }
    }
}
