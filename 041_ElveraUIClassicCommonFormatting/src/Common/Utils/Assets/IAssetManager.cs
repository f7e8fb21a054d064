using System;
using System.Threading.Tasks;
using System.Windows.Media;

namespace Elvera.UI.Common.Utils.Assets {
    /// <summary>
    /// Loads the pictures cards show (tone emojis, company logos, style icons) from the asset
    /// server and keeps them for the next card.
    /// </summary>
    public interface IAssetManager {
        Uri AssetsBaseUrl { get; }

        /// <summary>
        /// The task fails when the picture cannot be loaded.
        /// </summary>
        Task<ImageSource> AddImageSourceFromUrlAsTask(Uri url);

        /// <summary>
        /// Calls onLoaded with the picture once it is loaded, or onFailed (when given) if it cannot
        /// be.
        /// </summary>
        void AddImageSourceFromUrl(Uri url, Action<ImageSource> onLoaded, Action<Exception> onFailed);
    }
}
