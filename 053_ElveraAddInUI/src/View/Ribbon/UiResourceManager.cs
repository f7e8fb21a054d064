/*
 * Keeps UI resources in the WPF application's resource dictionary and fills it from URLs.
 * AddImageResourceFromUrl picks a downloader by URI: SVG bytes come through WebClient, and other
 * images come through BitmapImage. On success, each downloader stores a Func<UIElement> factory
 * under the key with AddResource and hands a freshly built element to the ready callback.
 * GetResource later runs that factory, so each caller gets a new element. lockObj serializes
 * additions, loadingResources marks keys whose download is in flight, and imageDownloads lets
 * several keys for the same URI share one pending BitmapImage.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Elvera.Logging;
using SharpVectors.Converters;
using Image = System.Windows.Controls.Image;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public class UiResourceManager : IUiResourceManager
    {
        /// <summary>
        /// Application whose resource dictionary is read by FindResource and TryFindResource and
        /// written by AddResource; its Dispatcher runs the SVG completion work.
        /// </summary>
        private readonly Application app;

        private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<UiResourceManager>();
        /// <summary>
        /// Pairs of URI test and downloader; GetDownloader takes the first test that accepts the
        /// URI, and the second entry accepts any URI.
        /// </summary>
        private readonly Dictionary<Func<Uri, bool>, Action<string, Uri, Action<UIElement>, Action<Exception>>> uriToDownloaderSelector;

        /// <summary>
        /// Serializes AddResource and the check-then-start sequence in AddImageResourceFromUrl, so
        /// the existence and in-flight checks and the adding are not interleaved between threads.
        /// </summary>
        private readonly object lockObj = new object();

        /// <summary>
        /// Keys with a download in flight, used as a set with an unused byte value; the success,
        /// failure and exception paths each remove the key so a later call can try again.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> loadingResources = new ConcurrentDictionary<string, byte>();

        /// <summary>
        /// Pending BitmapImage per URI; a second request for a URI that is already downloading
        /// attaches to this image instead of starting another download.
        /// </summary>
        private readonly ConcurrentDictionary<Uri, BitmapImage> imageDownloads = new ConcurrentDictionary<Uri, BitmapImage>();

        public UiResourceManager(Application app)
        {
            this.app = app;
            this.uriToDownloaderSelector = new Dictionary<Func<Uri, bool>, Action<string, Uri, Action<UIElement>, Action<Exception>>>
            {
                { uri => uri.AbsoluteUri.EndsWith(".svg"), SvgImageDownloader },
                { uri => true,                             ImageDownloader }
            };
        }

        /// <summary>
        /// The key is the hash code as decimal text, so an object whose hash is 42 gets "42";
        /// objects with equal hash codes share a key, and null gives null.
        /// </summary>
        public string GetKey(object resource)
        {
            return resource == null ? null : resource.GetHashCode().ToString();
        }

        /// <summary>
        /// WPF FindResource throws when the key is not found, so callers can check ResourceExists
        /// first; a null or empty key returns null.
        /// </summary>
        public object GetResource(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;

            var result = app.FindResource(key);

            // Downloaded images are stored as factories, and invoking one builds a new element,
            // because a WPF element can have only one visual parent.
            if (result is Func<UIElement> fn)
            {
                return fn();
            }

            return result;
        }

        public bool ResourceExists(string key)
        {
            return !string.IsNullOrEmpty(key) && app.TryFindResource(key) != null;
        }

        public void AddResource(string key, object resource)
        {
            lock (lockObj)
            {
                if (resource == null)
                {
                    log.Debug("Resource is null");
                    return;
                }

                // An existing key is left unchanged, so the first resource added under a key wins.
                if (!ResourceExists(key))
                {
                    app.Resources.Add(key, resource);
                    log.Debug("Resource added '" + key + "'");
                }
            }
        }

        public void AddImageResourceFromUrl(
            string key,
            Uri uri,
            Action<UIElement> callbackResourceReady, 
            Action<Exception> callbackResourceFailed = null)
        {
            lock (lockObj)
            {
                // Returns without calling either callback when the key is empty, already stored or
                // already downloading, so a duplicate request gets no notification.
                if (string.IsNullOrEmpty(key) || ResourceExists(key) || loadingResources.ContainsKey(key)) return;

                try
                {
                    loadingResources.TryAdd(key, 1);

                    var downloader = GetDownloader(uri);

                    // Both callbacks are wrapped so the in-flight mark is cleared before the
                    // caller is notified.
                    downloader(
                        key, 
                        uri,
                        uiElement =>
                        {
                            loadingResources.TryRemove(key, out _);
                            callbackResourceReady?.Invoke(uiElement);
                        },
                        ex =>
                        {
                            loadingResources.TryRemove(key, out _);
                            callbackResourceFailed?.Invoke(ex);
                        });
                }
                catch (Exception ex)
                {
                    // Reached when choosing or starting the downloader throws synchronously; the
                    // mark is cleared and the error goes to the failure callback.
                    loadingResources.TryRemove(key, out _);
                    callbackResourceFailed?.Invoke(ex);
                    log.ErrorException("Can't download resource as byte array from url: " + uri.AbsoluteUri, ex);
                }
            }
        }

        private Action<string, Uri, Action<UIElement>, Action<Exception>> GetDownloader(Uri uri)
        {
            var key = uriToDownloaderSelector.Keys.FirstOrDefault(selector => selector(uri));
            if (key != null)
            {
                return uriToDownloaderSelector[key];
            }

            log.Warn("Failed to find downloader for url '" + uri.AbsoluteUri + "'");
            return (k, u, r, f) => { };
        }

        private void SvgImageDownloader(
            string key, Uri uri, 
            Action<UIElement> callbackResourceReady, 
            Action<Exception> callbackResourceFailed = null)
        {

            log.Debug("Downloading resource as byte array from url: " + uri.AbsoluteUri);
            
            using (var client = new WebClient())
            {
                // The completion event can arrive off the UI thread, so the result is handled on
                // the application dispatcher.
                client.DownloadDataCompleted += (sender, args) =>
                {

                    try
                    {
                        app.Dispatcher.Invoke(() =>
                        {
                            // A cancelled download passes args.Error, which can be null, to the
                            // failure callback.
                            if (args.Cancelled || args.Error != null)
                            {
                                callbackResourceFailed?.Invoke(args.Error);
                                log.ErrorException("Download resource as byte array failed from url: " + uri.AbsoluteUri, args.Error);
                            }
                            else
                            {
                                // Each factory call wraps the same downloaded bytes in a new
                                // MemoryStream and SvgViewbox, so one download can back many
                                // elements.
                                Func<UIElement> vboxResult = () => new SvgViewbox { StreamSource = new MemoryStream(args.Result) };
                                AddResource(key, vboxResult);
                                callbackResourceReady?.Invoke(vboxResult());
                                log.Debug("Downloading resource as byte array from url: " + uri.AbsoluteUri+ ". Success");
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        callbackResourceFailed?.Invoke(ex);
                        log.ErrorException("Can't download resource as byte array from url: " + uri.AbsoluteUri, ex);
                    }
                };

                client.DownloadDataAsync(uri);
            }
        }

        private void ImageDownloader(
            string key, Uri uri, 
            Action<UIElement> callbackResourceReady, 
            Action<Exception> callbackResourceFailed = null)
        {

            // Shared success path for fresh downloads, attached requests and cache hits: it stores
            // the factory, frees the URI entry and passes a new Image to the ready callback.
            void Down(ImageSource imageSource)
            {
                Func<UIElement> vboxResult = () => new Image { Source = imageSource };
                AddResource(key, vboxResult);
                imageDownloads.TryRemove(uri, out _);
                callbackResourceReady?.Invoke(vboxResult());
                log.Debug("Downloading resource from url: " + uri.AbsoluteUri + ". Success");
            };

            log.Debug("Downloading resource from url: " + uri.AbsoluteUri);
            var image = new BitmapImage();

            // If another key is already downloading this URI, this call subscribes to that image's
            // events and returns, and the new BitmapImage stays unused.
            if (imageDownloads.TryGetValue(uri, out var pending))
            {
                pending.DownloadFailed += (sender, args) => callbackResourceFailed?.Invoke(args.ErrorException);
                pending.DownloadCompleted += (sender, args) => Down((ImageSource) sender);
                return;
            }

            if (imageDownloads.TryAdd(uri, image))
            {
                image.DownloadFailed += (sender, args) =>
                {
                    imageDownloads.TryRemove(uri, out _);
                    callbackResourceFailed?.Invoke(args.ErrorException);
                    log.ErrorException("Downloading resource from url: " + uri.AbsoluteUri + ". Fail", args.ErrorException);
                };

                image.DownloadCompleted += (sender, args) => Down((ImageSource) sender);

                // Setting UriSource between BeginInit and EndInit starts loading; remote content
                // downloads asynchronously and raises DownloadCompleted or DownloadFailed.
                image.BeginInit();
                image.UriSource = uri;
                image.EndInit();

                // If download didn't start, image is cached
                if (!image.IsDownloading)
                {
                    // When loading did not start, no completion event is expected, so the URI
                    // entry is removed here.
                    imageDownloads.TryRemove(uri, out _);
                    log.Debug("Downloading resource from url: " + uri.AbsoluteUri + ". Cancel. Checking for cache...");

                    // A positive size means the content is already available; otherwise neither
                    // callback is called.
                    if (image.Width > 0 && image.Height > 0)
                    {
                        Down(image);
                    }
                }
            }
        }
    }
}
