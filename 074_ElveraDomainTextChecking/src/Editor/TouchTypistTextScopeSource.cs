namespace Elvera.Domain.TextChecking.Editor
{
    /// <summary>
    /// The paragraph the touch typist works on.
    /// </summary>
    public class TouchTypistTextScopeSource : TouchTypistSource
    {
        public TouchTypistTextScopeSource(string id) : base(id)
        {
        }
    }
}
