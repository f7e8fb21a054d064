namespace Elvera.AddIn.Model.UE.View
{
    /// <summary>
    /// Represents the arguments for a scroll position change event.
    /// </summary>
    public struct ScrollPositionChangedArgs
    {
        /// <summary>
        /// Both fields come from one SBM_SETSCROLLINFO pairing in WndProcOverrideNativeWindow, so
        /// they are only meaningful together.
        /// </summary>
        public readonly int PageSize;
        public readonly int ScrollPosition;
        
        /// <summary>
        /// Initializes a new instance of the ScrollPositionChangedArgs class.
        /// </summary>
        /// <param name="pageSize">The size of the viewport page.</param>
        /// <param name="scrollPosition">The current scroll position.</param>
        public ScrollPositionChangedArgs(int pageSize, int scrollPosition)
        {
            PageSize = pageSize;
            ScrollPosition = scrollPosition;
        }

        /// <summary>
        /// Used for logging; the text shows the page size first, matching the order the values
        /// arrive in.
        /// </summary>
        public override string ToString()
        {
            return $"pageSize = {PageSize}; scroll = {ScrollPosition}";
        }
    }
}
