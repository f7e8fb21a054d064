// Runs the sign-in stand-in server (see AuthHttpServer) until Enter is pressed.
// Usage: AuthServer.exe [port]   (default port 5871; listens on 127.0.0.1 only)
using System;

namespace AuthServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5871;
            using (var server = new AuthHttpServer(port))
            {
                server.Start();
                Console.WriteLine("Sign-in stand-in listening on " + server.BaseUrl + "  (authUrl: " + server.AuthUrl + ", sign-in page: " + server.SignInUrl + ", dapiUrl: " + server.DapiUrl + ")");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
