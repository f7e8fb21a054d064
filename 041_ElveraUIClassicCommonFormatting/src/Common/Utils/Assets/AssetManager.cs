using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Elvera.UI.Common.Utils.Assets {
    /// <summary>
    /// Downloads pictures over HTTP and keeps each one, so a picture is fetched once however many
    /// cards show it. A failed download is forgotten, so the next request tries again.
    /// </summary>
    public class AssetManager : IAssetManager {
        private readonly HttpClient _httpClient;
        private readonly ConcurrentDictionary<Uri, Task<ImageSource>> _images = new ConcurrentDictionary<Uri, Task<ImageSource>>();

        public AssetManager(Uri assetsBaseUrl, HttpClient httpClient) {
            AssetsBaseUrl = assetsBaseUrl;
            _httpClient = httpClient;
        }

        public Uri AssetsBaseUrl { get; }

        public Task<ImageSource> AddImageSourceFromUrlAsTask(Uri url) => _images.GetOrAdd(url, LoadAsync);

        public void AddImageSourceFromUrl(Uri url, Action<ImageSource> onLoaded, Action<Exception> onFailed) =>
            AddImageSourceFromUrlAsTask(url).ContinueWith(task => {
                if (task.IsFaulted) {
                    onFailed?.Invoke(task.Exception?.GetBaseException());
                } else {
                    onLoaded(task.Result);
                }
            });

        private async Task<ImageSource> LoadAsync(Uri url) {
            try {
                var bytes = await _httpClient.GetByteArrayAsync(url).ConfigureAwait(false);
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = new MemoryStream(bytes);
                image.EndInit();
                // Frozen, so cards on any thread can show it.
                image.Freeze();
                return image;
            } catch {
                _images.TryRemove(url, out _);
                throw;
            }
        }
    }
}
