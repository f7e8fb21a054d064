// Runs the tracking stand-in server (see TrackingHttpServer) until Enter is pressed.
// Usage: TrackingServer.exe [port]   (default port 5870; listens on 127.0.0.1 only)
using System;

namespace TrackingServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5870;
            using (var server = new TrackingHttpServer(port))
            {
                server.Start();
                Console.WriteLine("Tracking stand-in listening on " + server.BaseUrl + "  (gnarUrl: " + server.BaseUrl + "gnar/, felogUrl: " + server.BaseUrl + "felog, dapiUrl: " + server.BaseUrl + "dapi, stats: " + server.BaseUrl + "stats, Mixpanel: " + server.BaseUrl + "mixpanel/track/ and /engage/)");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
