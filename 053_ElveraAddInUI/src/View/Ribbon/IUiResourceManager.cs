/*
 * Declares a key-based store of UI resources, with lookup in both directions and image loading
 * from a URI that reports through success or failure callbacks.
 */
using System;
using System.Windows;

namespace Elvera.AddIn.UI.View.Ribbon
{
    public interface IUiResourceManager
    {
        string GetKey(object resource);
        object GetResource(string key);
        bool ResourceExists(string key);
        void AddResource(string key, object resource);

        void AddImageResourceFromUrl(string key, Uri uri, Action<UIElement> callbackResouceReady,
            Action<Exception> callbackResourceFailed = null);
    }
}
