/*
 * Substring helper for an optional range that returns an empty string instead of throwing when the
 * text or range does not fit.
 */
using System;
using LanguageExt;
using Range = Elvera.Common.Data.Range;

namespace Elvera.Domain.TextChecking.TouchTypist;

public static class TouchTypistStringExtensions
{
	public static string SubstringClamped(this string? text, Option<Range> maybeRange) => maybeRange.Select(
		range =>
		{
			if (string.IsNullOrWhiteSpace(text) || range.Length < 0 || range.Start >= text.Length) return string.Empty;

			int start = Math.Min(text.Length - 1, range.Start);
			// Length is cut to the characters left after Start: for "hello", start 3 and length 10
			// give "lo".
			int length = Math.Min(text.Length - range.Start, range.Length);
			return text.Substring(start, length);
		}).IfNone(string.Empty);
}
