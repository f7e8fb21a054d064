using System.Reflection;

namespace Elvera.Services.CoreApi.Utils
{
    /// <summary>
    /// Shallow copies for models whose setters are private: the copy shares every referenced
    /// object with the source.
    /// </summary>
    public static class ObjectCloneHelper
    {
        private static readonly MethodInfo _memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static T CreateClone<T>(T source) where T : class
        {
            return (T)_memberwiseClone.Invoke(source, null);
        }
    }
}
