using System.Linq;
using System.Xml.Linq;
using TrackingServer;

namespace Elvera.Tests.AddInConnect
{
    /// <summary>
    /// The add-in's services for these tests: the tracking stand-in, started once, and the add-in's
    /// settings file (Elvera.dll.config beside the library) pointing at it, as the example writes it.
    /// AppSettings reads the file once per process, so it is written before any test reads it.
    /// </summary>
    internal static class AddInStandIns
    {
        private static readonly object Sync = new object();
        private static TrackingHttpServer tracking;

        public static TrackingHttpServer Tracking
        {
            get
            {
                lock (Sync)
                {
                    if (tracking == null)
                    {
                        tracking = new TrackingHttpServer(TrackingHttpServer.FreePort());
                        tracking.Start();
                        WriteSettings(("gnarUrl", tracking.BaseUrl + "gnar/"), ("felogUrl", tracking.BaseUrl + "felog-{0}"), ("irbisUrl", tracking.BaseUrl + "mixpanel"));
                    }

                    return tracking;
                }
            }
        }

        private static void WriteSettings(params (string key, string value)[] settings)
        {
            new XDocument(new XElement("configuration", new XElement("appSettings",
                    settings.Select(s => new XElement("add", new XAttribute("key", s.key), new XAttribute("value", s.value))))))
                .Save(typeof(Elvera.AddIn.Connect.Configuration.AppSettings).Assembly.Location + ".config");
        }
    }
}
