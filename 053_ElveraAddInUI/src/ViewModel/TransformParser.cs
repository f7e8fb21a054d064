/*
 * Turns a transform string containing gr_grammar_del/ins span markup and arrow characters into a
 * sequence of delete, insert, arrow and text parts. It also maps alternative operations to the
 * same parts. Parse consumes the input from left to right. ParseIter tries each anchored matcher
 * in order, and the first hit yields one part plus the unparsed remainder. TransformPartViewModel
 * strips line breaks from its text, marks a lone comma or semicolon as enlarged, and compares by
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.Batteries;
using JetBrains.Annotations;
using LanguageExt;

namespace Elvera.AddIn.UI.ViewModel
{
	public static class TransformParser
	{
		/// <summary>
		/// Order matters: the text matcher comes last, and its lookahead stops before a span opener
		/// or an arrow, so markup is never absorbed into plain text.
		/// </summary>
		private static readonly Tuple<Regex, Func<GroupCollection, TransformPartViewModel>>[] Matchers = new[]
		{
			CreateMatcher("(\\<span class='gr_grammar_del'\\>(?<delete>[\\s\\S]*?)\\</span\\>)", gs => TransformPartViewModel.Delete(gs["delete"].Value, false)),
			CreateMatcher("(\\<span class='gr_grammar_ins'\\>(?<insert>[\\s\\S]*?)\\</span\\>)", gs => TransformPartViewModel.Insert(gs["insert"].Value, false)),
			CreateMatcher("(?<arrow>→)", gs => TransformPartViewModel.Arrow()),
			CreateMatcher("(?<text>[\\s\\S]+?(?=(<span class='gr_grammar_)|→|$))", gs => TransformPartViewModel.Text(gs["text"].Value, false))
		};


		private static Tuple<Regex, Func<GroupCollection, TransformPartViewModel>> CreateMatcher(string re, Func<GroupCollection, TransformPartViewModel> map)
		{
			// Anchors the pattern at the start of the input and captures everything after it as
			// "rest". The [\s\S] class also matches newlines.
			var regex = new Regex("^(?<capture>" + re + ")(?<rest>[\\s\\S]*)$", RegexOptions.Compiled | RegexOptions.CultureInvariant);
			return Tuple.Create(regex, map);
		}

		private static Tuple<TransformPartViewModel, string> ParseIter(string input)
		{
			foreach (var matcher in Matchers)
			{
				var match = matcher.Item1.Match(input);
				if (match.Success)
				{
					return Tuple.Create(matcher.Item2(match.Groups), match.Groups["rest"].Value);
				}
			}

			throw new Exception("no parse");
		}

		public static IEnumerable<TransformPartViewModel> Parse(string transformHtml)
		{
			var rest = transformHtml;
			TransformPartViewModel prev = null;
			// Empty input yields no parts. Because this is an iterator, a "no parse" exception
			// surfaces during enumeration, not at the call.
			while (rest.Length > 0)
			{
				var match = ParseIter(rest);
				// Inserts an arrow between a delete that is directly followed by an insert. For
				// example, del "a" then ins "b" yields Delete(a), Arrow, Insert(b). If an explicit
				// → already separates them, prev is that arrow and no extra one is added.
				if (prev != null && prev.IsDelete && match.Item1.IsInsert) yield return TransformPartViewModel.Arrow();

				prev = match.Item1;
				yield return match.Item1;
				rest = match.Item2;
			}
		}

		[NotNull]
		internal static IEnumerable<TransformPartViewModel> ParseFromAlternativeOps([NotNull]IEnumerable<AlternativeOpWithText> alternativeOps
			 ) =>
			alternativeOps.Select(alternative =>
			{
				// Only the StrongEmphasis op type sets the emphasis flag on the produced part.
				var emphasisOrEnlarged = alternative.AlternativeOp.AlternativeOpType == AlternativeOpType.StrongEmphasis;

				// The first true flag wins, checked in retain, delete, insert order. If none is
				// set, FirstOrDefault returns a default tuple with a null delegate, ?. yields
				// null, and the Where filter drops it.
				return new[]
					{
						(alternative.AlternativeOp.IsRetain, (Func<string, bool, TransformPartViewModel>)TransformPartViewModel.Text),
						(alternative.AlternativeOp.IsDelete, (Func<string, bool, TransformPartViewModel>)TransformPartViewModel.Delete),
						(alternative.AlternativeOp.IsInsert, (Func<string, bool, TransformPartViewModel>)TransformPartViewModel.Insert)
					}
					.FirstOrDefault(tuple =>
						tuple.Item1)
					.Item2?.Invoke(alternative.ReplacementText, emphasisOrEnlarged);
			})
			.Where(Obj.IsNotNull)
			.ToArray();
	}

	public class TransformPartViewModel
	{
		/// <summary>
		/// Exact whole-text match only, so ", " or ",," is not enlarged.
		/// </summary>
		private static readonly string[] EnlargedStrings = { ",", ";" };
		private static readonly Regex LineBreakSearchRe = new Regex(@"\n|\r|\u000b", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);

		public bool IsArrow { get; private set; }
		public bool IsDelete { get; private set; }
		public bool IsInsert { get; private set; }
		public bool IsText { get; private set; }
		public string TransformText { get; private set; }

		[Obsolete("Is never used?")]
		public bool Emphasis { get; private set; }

		public bool EmphasisOrEnlarged => Emphasis || IsEnlarged;

		/// <summary>
		/// True only for text that is exactly one character long after line breaks are removed.
		/// </summary>
		public bool IsShort => !string.IsNullOrEmpty(TransformText) && TransformText.Length == 1;

		public bool IsEnlarged { get; private set; }

		private TransformPartViewModel([CanBeNull]string transformText = null)
		{
			// IsEnlarged tests the original text, not the stripped one. For example, ",\n" becomes
			// TransformText "," but IsEnlarged stays false.
			TransformText = transformText != null ? LineBreakSearchRe.Replace(transformText, string.Empty) : null;
			IsEnlarged = transformText != null && EnlargedStrings.Any(x => x.Equals(transformText));
		}

		public static TransformPartViewModel Delete(string text, bool emphasis = false) => new TransformPartViewModel(text)
		{
			IsDelete = true,
			Emphasis = emphasis
		};

		public static TransformPartViewModel Insert(string text, bool emphasis = false) => new TransformPartViewModel(text)
		{
			IsInsert = true,
			Emphasis = emphasis
		};

		public static TransformPartViewModel Text(string text, bool emphasis = false) => new TransformPartViewModel(text)
		{
			IsText = true,
			Emphasis = emphasis
		};

		/// <summary>
		/// Arrow parts carry null text, so IsShort and IsEnlarged are false for them.
		/// </summary>
		public static TransformPartViewModel Arrow() => new TransformPartViewModel
		{
			IsArrow = true
		};

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			// A null argument also fails this type test and returns false.
			if (!(obj is TransformPartViewModel))
			{
				return false;
			}

			var other = (TransformPartViewModel)obj;
			return Equals(other);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// Unchecked lets the multiply-and-xor chain wrap on overflow instead of throwing.
			unchecked
			{
				var v = IsArrow.GetHashCode();
				v = (v * 397) ^ IsDelete.GetHashCode();
				v = (v * 397) ^ IsInsert.GetHashCode();
				v = (v * 397) ^ IsText.GetHashCode();
				v = (v * 397) ^ (TransformText != null ? TransformText.GetHashCode() : 0);
				v = (v * 397) ^ Emphasis.GetHashCode();
				v = (v * 397) ^ IsEnlarged.GetHashCode();
				return v;
			}
		}

		/// <summary>
		/// Compares the same fields that GetHashCode mixes, so equal parts hash alike. The argument
		/// is not null-checked; Equals(object) reaches it only after the type test.
		/// </summary>
		protected bool Equals(TransformPartViewModel other) =>
			IsArrow == other.IsArrow &&
			IsDelete == other.IsDelete &&
			IsInsert == other.IsInsert &&
			IsText == other.IsText &&
			string.Equals(TransformText, other.TransformText) &&
			Emphasis == other.Emphasis &&
			IsEnlarged == other.IsEnlarged;
	}
}
