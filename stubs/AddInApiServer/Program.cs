// Runs the add-in's HTTP stand-in (see ApiHttpServer) until Enter is pressed.
// Usage: AddInApiServer.exe [port] [releases folder]   (default port 5872; listens on 127.0.0.1 only)
// Settings: updateUrl <base>update/releases, doxUrl <base>dox, subscriptionUrl <base>subscriptions.
using System;

namespace AddInApiServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5872;
            using (var server = new ApiHttpServer(port))
            {
                if (args.Length > 1)
                    server.Feed.LoadReleases(args[1]);
                server.Start();
                Console.WriteLine("Add-in API stand-in listening on " + server.BaseUrl);
                Console.ReadLine();
            }
            return 0;
        }
    }
}
