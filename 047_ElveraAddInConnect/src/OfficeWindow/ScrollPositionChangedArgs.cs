/*
 * Carries one scroll report from a native scroll bar: the visible page size and the scroll
 * position, paired in that order.
 */
namespace Elvera.AddIn.Connect.OfficeWindow
{
	public struct ScrollPositionChangedArgs
	{
		public readonly int PageSize;
		public readonly int ScrollPosition;

		public ScrollPositionChangedArgs(int pageSize, int scrollPosition)
		{
			this.PageSize = pageSize;
			this.ScrollPosition = scrollPosition;
		}

		public override string ToString()
		{
			return $"pageSize = {this.PageSize}; scroll = {this.ScrollPosition}";
		}
	}
}
