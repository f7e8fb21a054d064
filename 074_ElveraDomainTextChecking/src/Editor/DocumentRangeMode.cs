using Elvera.Common.Data;
using LanguageExt;

namespace Elvera.Domain.TextChecking.Editor
{
	/// <summary>
	/// Which part of a long document is checked: the whole of it, or a range of its pages.
	/// </summary>
	public sealed class DocumentRangeMode
	{
		private readonly Option<Range> _pageRange;

		private DocumentRangeMode(Option<Range> pageRange)
		{
			_pageRange = pageRange;
		}

		public static DocumentRangeMode WholeDocument { get; } = new DocumentRangeMode(Option<Range>.None);

		/// <summary>
		/// Pages from Start to End, both counted from 1, e.g. (1, 20) for the first twenty.
		/// </summary>
		public static DocumentRangeMode Pages(Range pageRange) => new DocumentRangeMode(pageRange);

		public Option<Range> TryGetPageRange() => _pageRange;
	}
}
