/*
 * Measures the screen rectangles of the visible alerts in chunks and publishes which alerts' tops
 * moved. UpdateAlertTopsYield walks a snapshot of the visible alerts, opens one active window per
 * chunk, and runs UpdateMultirangeAlertPos on each alert. That method asks GetCaretPos or
 * GetAlertPos for each highlight; GetAlertPos clips the range and splits it by paragraph, then
 * calls GetParagraphInfo and GetAlertPositionInfo. Results are cached per highlight key and
 * paragraph index, and cached entries not reached in a completed pass are dropped at its end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using Elvera.AddIn.Interfaces;
using Elvera.AddIn.Interfaces.MultiRangeAlerts;
using Elvera.AddIn.Interfaces.SortedAlertCollections;
using Elvera.AddIn.Model.AlertPositionManager;
using Elvera.Logging;
using NetOffice.WordApi;
using NetOffice.WordApi.Enums;
using Font = NetOffice.WordApi.Font;
using Window = NetOffice.WordApi.Window;
using FontStyle = System.Drawing.FontStyle;

namespace Elvera.AddIn.Model
{
	/// <summary>
	/// Measures where the visible alerts stand on screen, for the marks drawn over the document:
	/// for each highlight of an alert (a hidden one aside) the rectangles of its lines, as the
	/// active window's GetPoint reports them, marked as words, an insertion point (caret) or the
	/// focused part; the alert's top is that of its first rectangle. Paragraph spacing in points
	/// becomes pixels at the Office window's DPI. While that window scrolls or moves, the alerts
	/// are not measured: they are once it has settled.
	/// </summary>
	internal class OnTopWindowPositionManager : IAlertPositionManager, IDisposable
	{
		private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<OnTopWindowPositionManager>();
		/// <summary>
		/// Emits, once per chunk, the alerts from that chunk whose Top changed; nothing is emitted
		/// for a chunk where no top moved.
		/// </summary>
		private readonly Subject<IEnumerable<IMultirangeAlert>> alertTopChanged = new Subject<IEnumerable<IMultirangeAlert>>();
		/// <summary>
		/// Fires after every completed pass, whether or not any top changed, and also whenever
		/// OnAlertPositionChanged is called from outside.
		/// </summary>
		private readonly Subject<Unit> alertPositionChanged = new Subject<Unit>();
		/// <summary>
		/// Called once per chunk, and by UpdateMultirangeAlertPos when no window is passed; whoever
		/// fetches the window disposes it.
		/// </summary>
		private readonly Func<Window> GetActiveWindow;
		private readonly IAlertCollection visibleAlerts;
		private readonly IOfficeWindow officeWindow;
		/// <summary>
		/// Only the Y component is read, both for the points-to-pixels conversion and for font
		/// heights.
		/// </summary>
		private readonly PointF dpi;
		/// <summary>
		/// Chunk size for UpdateAlertTopsYield; the loop advances by this value, so it must be
		/// positive for the pass to finish.
		/// </summary>
		private readonly int alertsSplitCount;
		private const int AlertsSplitCount = 20;

		/// <summary>
		/// Keyed by the highlight key "alertId:localId:highlightIndex" and the index of the
		/// measured paragraph within the clipped range; the value holds the last result together
		/// with the first and last character positions that validate it.
		/// </summary>
		private Dictionary<Tuple<string, int>, PositionInfoData> alertsPositionCache = new Dictionary<Tuple<string, int>, PositionInfoData>();
		/// <summary>
		/// Collects every cache key touched during the current pass, so the end of the pass can
		/// evict entries that were not touched.
		/// </summary>
		private SortedSet<Tuple<string, int>> visibleAlertsSet = new SortedSet<Tuple<string, int>>();
		/// <summary>
		/// Per-chunk cache of paragraph data, keyed by the paragraph's start and end character
		/// positions.
		/// </summary>
		private Dictionary<Tuple<int, int>, ParagraphInfo> paragraphInfo = new Dictionary<Tuple<int, int>, ParagraphInfo>();
		/// <summary>
		/// Read by GetParagraphInfo for paragraphs that use automatic space-after: true gives 5
		/// points and false gives 13.
		/// </summary>
		private bool DontUseHTMLParagraphAutoSpacing = false;

		public IObservable<IEnumerable<IMultirangeAlert>> MultirangeAlertTopChanged => this.alertTopChanged;
		public IObservable<Unit> AlertPositionChanged => this.alertPositionChanged;

		public OnTopWindowPositionManager(IOfficeWindow officeWindow, Func<Window> getActiveWindow, PointF dpi, IAlertCollection visibleAlerts, int alertsSplitCount = AlertsSplitCount)
		{
			this.officeWindow = officeWindow;
			this.GetActiveWindow = getActiveWindow;
			this.dpi = dpi;
			this.visibleAlerts = visibleAlerts;
			this.alertsSplitCount = alertsSplitCount;
		}

		/// <summary>
		/// Only paragraphs measured after this call see the new value.
		/// </summary>
		public void SetWdDontUseHTMLParagraphAutoSpacing(bool value)
		{
			this.DontUseHTMLParagraphAutoSpacing = value;
		}

		public void OnAlertPositionChanged()
		{
			this.alertPositionChanged.OnNext(Unit.Default);
		}

		/// <summary>
		/// Keeps Y apart from x, width and height, so the cache can tell a purely vertical move
		/// from any other change.
		/// </summary>
		struct CharPosition
		{
			public CharPosition(int x, int y, int w, int h)
			{
				Y = y;
				Coords = Tuple.Create(x, w, h);
			}

			public int Y;
			public Tuple<int, int, int> Coords;

			/// <summary>
			/// Compares x, width and height only and ignores Y.
			/// </summary>
			public bool IsCoordEqual(CharPosition ch)
			{
				return Coords.Item1 == ch.Coords.Item1 && Coords.Item2 == ch.Coords.Item2 && Coords.Item3 == ch.Coords.Item3;
			}

			bool Equals(CharPosition obj)
			{
				return this.Y == obj.Y && this.Coords == obj.Coords;
			}

			public override bool Equals(object obj)
			{
				// Delegates to operator==, which compares Y and the three coordinates by value.
				return obj is CharPosition && this == (CharPosition) obj;
			}

			public override int GetHashCode()
			{
				// Tuples with equal items have equal hashes, so the hash agrees with operator==.
				return this.Y.GetHashCode() ^ this.Coords.GetHashCode();
			}

			public static bool operator==(CharPosition x, CharPosition y)
			{
				return x.Y == y.Y && x.IsCoordEqual(y);
			}

			public static bool operator!=(CharPosition x, CharPosition y)
			{
				return !(x == y);
			}
		}

		/// <summary>
		/// One cached measurement together with the end-character positions it was measured from.
		/// </summary>
		struct PositionInfoData
		{
			public CharPosition FirstChar;
			public CharPosition LastChar;
			public Tuple<int, List<AlertPositionInfo>> Position;

			public PositionInfoData(CharPosition firstChar, CharPosition lastChar, Tuple<int, List<AlertPositionInfo>> position)
			{
				this.FirstChar = firstChar;
				this.LastChar = lastChar;
				this.Position = position;
			}

			/// <summary>
			/// Subtracts y from the top and from each rectangle's Y and keeps X, width and height.
			/// The caller passes old Y minus new Y, so a cached top of 300 with a new
			/// first-character Y of 260 gives a shift of 40 and a top of 260.
			/// </summary>
			public Tuple<int, List<AlertPositionInfo>> ShiftPositionByY(int y)
			{
				return Tuple.Create(this.Position.Item1 - y,
					this.Position.Item2.Select(x =>
					{
						x.Position = new Rect(x.Position.X, x.Position.Y - y, x.Position.Width, x.Position.Height);
						return x;
					}).ToList()
				);
			}
		}

		/// <summary>
		/// Y of the paragraph's last word (null when that word starts past the visible end),
		/// space-after in pixels, and the line spacing rule and value.
		/// </summary>
		struct ParagraphInfo
		{
			public int? paragraphLastWordY;
			public float spaceAfter;
			public WdLineSpacing paragraphLineSpacingRule;
			public float paragraphLineSpacing;
		}

		/// <summary>
		/// Does its work only while the caller enumerates it, one chunk per yield, so the caller
		/// can spread the work out. While the window is moving, it yields once and returns without
		/// touching the caches or visibleAlertsSet.
		/// </summary>
		public IEnumerable<Unit> UpdateAlertTopsYield(int visibleRangeStart, int visibleRangeEnd)
		{
			// The window's flag drops half a second after its last scroll or move.
			if (officeWindow.ScrollOrPositionChanging.Value)
			{
				yield return Unit.Default;
				yield break;
			}

			visibleAlertsSet.Clear();
			int takeCount = alertsSplitCount;
			// Taking a snapshot keeps the pass stable if the collection changes between yields.
			var alerts = visibleAlerts.ToArray();
			Window wnd = null;
			for (var i = 0; i < alerts.Length; i += takeCount)
			{
				// Clearing here and again after the chunk means paragraph data is reused only
				// within a chunk measured through one window.
				paragraphInfo.Clear();
				try
				{
					using(wnd = GetActiveWindow())
					{
						// Where has a side effect here, and ToList forces it while the window is
						// still open.
						var alertsWithChangedTop = alerts.Skip(i).Take(takeCount)
							.Where(a => UpdateMultirangeAlertPos(visibleRangeStart, visibleRangeEnd, a, wnd)).ToList();
						if (alertsWithChangedTop.Count > 0)
							alertTopChanged.OnNext(alertsWithChangedTop);
					}
				}
				catch (Exception ex)
				{
					// A failure ends the rest of this chunk only; the loop goes on to the next
					// chunk, and the skipped alerts keep their earlier positions.
					log.DebugException("UpdateAlertTopsYield", ex);
				}
				paragraphInfo.Clear();
				yield return Unit.Default;
			}

			this.OnAlertPositionChanged();

			// remove removed alerts from cache
			foreach (var key in alertsPositionCache.Keys.Where(x => !visibleAlertsSet.Contains(x)).ToArray())
			{
				// The keys were copied to an array first, because removing from a Dictionary while
				// enumerating its Keys throws. Keys of alerts that a failed chunk never reached
				// are not in visibleAlertsSet and are evicted as well.
				if (alertsPositionCache.ContainsKey(key))
					alertsPositionCache.Remove(key);
			}

			yield return Unit.Default;
		}

		/// <summary>
		/// Rebuilds the alert's rectangles from its non-hidden highlights and returns true only
		/// when Top changes.
		/// </summary>
		public bool UpdateMultirangeAlertPos(int visibleRangeStart, int visibleRangeEnd, IMultirangeAlert alert, Window window = null)
		{
			// Owns the window only when it fetched the window itself, and disposes it below only
			// in that case.
			var wnd = window ?? GetActiveWindow();
			// Without a window, the alert is left untouched.
			if (wnd == null) return false;

			var newTop = -1;
			var positionInfo = new List<AlertPositionInfo>();
			var index = 0;
			foreach (var highlight in alert.Highlights.Where(h => h.Type != HighlightType.Hide))
			{
				var range = XAlertTag.GetRange(highlight);
				if (range == null)
					continue;
				// index advances only for highlights that have a range, so keys count the
				// non-hidden highlights that have ranges.
				var key = $"{alert.ParentAlert.AlertId}:{alert.LocalId}:{index++}";
				var type = highlight.Type == HighlightType.Focus ? MarkerPlacementType.InFocus : MarkerPlacementType.Word;
				// An empty range is an insertion point and is measured as a caret.
				var highlightPos = range.Start == range.End
					? GetCaretPos(visibleRangeStart, visibleRangeEnd, range, wnd)
					: GetAlertPos(visibleRangeStart, visibleRangeEnd, range, key, wnd);
				// The top comes from the first highlight that has a range, even when that
				// highlight lies outside the visible range; later highlights never replace it.
				if (newTop == -1)
					newTop = highlightPos.Item1;
				positionInfo.AddRange(highlightPos.Item2.Select(p => new AlertPositionInfo
				{
					Position = p.Position,
					LineSpacing = p.LineSpacing,
					SpaceAfter = p.SpaceAfter,
					Type = range.Start == range.End ? MarkerPlacementType.Caret : type
				}));
			}
			if (window == null)
				wnd.Dispose();

			// The whole list is replaced on each call, not merged.
			alert.PositionInfo = positionInfo;
			alert.IsPositionRelative = false;

			if (newTop != alert.Top)
			{
				alert.Top = newTop;
				return true;
			}
			return false;
		}

		private bool IsFontSizeCorrupted(float fontSize)
		{
			return fontSize <= 0 || fontSize > 999999;
		}

		/// <summary>
		/// When the range reports an out-of-range size, takes the largest size among its characters
		/// and disposes each character after reading it. Returns 0 when enumeration throws (an
		/// empty sequence makes Max throw) or the maximum is still out of range;
		/// GetLineSpacingBottom then returns 0.
		/// </summary>
		private float GetFontSizeOrZero(Range range, Font rangeFont)
		{
			float t = rangeFont.Size;
			if (IsFontSizeCorrupted(t))
			{
				try
				{
					using (var rcs = range.Characters)
						t = rcs.Select(x => { using (x) return x.Font.Size; }).Max();
				}
				catch
				{
					return 0;
				}
				if (IsFontSizeCorrupted(t))
					return 0;
			}
			return t;
		}

		/// <summary>
		/// Extra pixels below a line. Example for the multiple rule: lineSpacing 18 and a font
		/// height of 20 px give 20 * (6 / 12) = 10. Example for the exact rule: lineSpacing 24 and
		/// a height of 20 give (int)(0.2 * 20 * 1) = 4. Any other rule gives 0.
		/// </summary>
		private int GetLineSpacingBottom(string fontName, WdLineSpacing lineSpacingRule, float lineSpacing, float fontSize)
		{
			if (lineSpacingRule == WdLineSpacing.wdLineSpaceSingle || fontSize == 0 || string.IsNullOrEmpty(fontName))
				return 0;

			System.Drawing.Font font;
			try
			{
				// FontFamily throws for a family name it cannot find; that case yields 0.
				font = new System.Drawing.Font(new FontFamily(fontName), fontSize, FontStyle.Regular, GraphicsUnit.Point);
			}
			catch (Exception e)
			{
				log.WarnException("Can't create font", e);
				return 0;
			}
			// GetHeight at the DPI gives the font's line spacing in pixels, rounded up here.
			int fontHeight = (int) Math.Ceiling(font?.GetHeight(dpi.Y) ?? 0);

			if (lineSpacingRule == WdLineSpacing.wdLineSpaceMultiple || lineSpacingRule == WdLineSpacing.wdLineSpaceDouble || lineSpacingRule == WdLineSpacing.wdLineSpace1pt5)
			{
				if (lineSpacing <= 12)
					return 0;
				return (int) (fontHeight * ((lineSpacing - 12) / 12));
			}
			if (lineSpacingRule == WdLineSpacing.wdLineSpaceExactly)
			{
				if (lineSpacing <= 12)
					return 0;
				return (int)(0.2 * fontHeight * ((lineSpacing - 12) / 12));
			}
			return 0;
		}

		/// <summary>
		/// Returns the cached data for the paragraph at these character positions, measuring it
		/// only on the first request in a chunk.
		/// </summary>
		ParagraphInfo GetParagraphInfo(Paragraph p, Range range, int visibleRangeEnd, Window wnd)
		{
			int x, y, w, h;
			var paragraphRange = Tuple.Create(range.Start, range.End);
			if (!paragraphInfo.ContainsKey(paragraphRange))
			{
				// This local shadows the field; the field is written through this.paragraphInfo
				// below.
				var paragraphInfo = new ParagraphInfo();
				using (var words = range.Words)
				using (var pendRange = words.Last)
				{
					using (var paragraphFormat = p.Format)
					using (var paragraphFormatDup = paragraphFormat.Duplicate)
					{
						// With automatic spacing on, the fixed 5 or 13 is used in place of
						// SpaceAfter.
						var spaceAfterOrAfterAuto = paragraphFormatDup.SpaceAfterAuto == 0 ?
							paragraphFormatDup.SpaceAfter
							: DontUseHTMLParagraphAutoSpacing ? 5 : 13;

						// Points become pixels at the window DPI: 6 pt at 96 DPI gives 6 / 72 * 96
						// = 8.
						paragraphInfo.spaceAfter = spaceAfterOrAfterAuto > 0 ? spaceAfterOrAfterAuto / 72f * dpi.Y : 0;

						paragraphInfo.paragraphLineSpacingRule = paragraphFormatDup.LineSpacingRule;

						paragraphInfo.paragraphLineSpacing = paragraphFormatDup.LineSpacing;
					}

					// The last word is measured only when it starts at or before the visible end.
					// Otherwise the value is null, no line matches it, and no space-after is
					// applied.
					if (pendRange.Start <= visibleRangeEnd)
					{
						wnd.GetPoint(out x, out y, out w, out h, pendRange);
						paragraphInfo.paragraphLastWordY = y;
					}
					else
						paragraphInfo.paragraphLastWordY = null;
				}
				this.paragraphInfo.Add(paragraphRange, paragraphInfo);
				return paragraphInfo;
			}
			return this.paragraphInfo[paragraphRange];
		}

		/// <summary>An insertion point in the visible range: the caret's place, as wide as GetPoint reports it.</summary>
		private Tuple<int, List<AlertPositionInfo>> GetCaretPos(int visibleRangeStart, int visibleRangeEnd, Range range, Window wnd)
		{
			// Both ends of the visible range count as inside for a caret.
			if (range.Start < visibleRangeStart || range.Start > visibleRangeEnd)
				return AlertPositionInfo.EmptyRes.ToTuple();
			wnd.GetPoint(out var x, out var y, out var w, out var h, range);
			return Tuple.Create(y, new List<AlertPositionInfo> { new AlertPositionInfo { Position = new Rect(x, y, w, h) } });
		}

		/// <summary>
		/// Clips the range to the visible range, then measures it as one paragraph or paragraph by
		/// paragraph. Returns the top and the line rectangles.
		/// </summary>
		private Tuple<int, List<AlertPositionInfo>> GetAlertPos(int visibleRangeStart, int visibleRangeEnd, Range alertRangeTemp, string alertKey, Window wnd)
		{
			bool shouldDisposeAlertRange = false;
			Range alertRange = null;
			try
			{
				if (alertRangeTemp != null)
				{
					var alertRangeStart = alertRangeTemp.Start;
					var alertRangeEnd = alertRangeTemp.End;
					// A range that only touches a boundary counts as hidden, for example an end
					// equal to visibleRangeStart.
					if (alertRangeEnd <= visibleRangeStart || alertRangeStart >= visibleRangeEnd) // is alert range visible?
						return AlertPositionInfo.EmptyRes.ToTuple();

					// Example: alert 100..180 with visible 120..400 becomes 120..180.
					if (alertRangeStart < visibleRangeStart && alertRangeEnd > visibleRangeStart)
						alertRangeStart = visibleRangeStart;
					if (alertRangeEnd > visibleRangeEnd && alertRangeStart < visibleRangeEnd)
						alertRangeEnd = visibleRangeEnd;

					// A duplicate is made only when clipping changed the ends, so the caller's
					// range is never modified; the duplicate is disposed in finally.
					if (alertRangeTemp.Start != alertRangeStart || alertRangeTemp.End != alertRangeEnd)
					{
						alertRange = alertRangeTemp.Duplicate;
						alertRange.SetRange(alertRangeStart, alertRangeEnd);
						shouldDisposeAlertRange = true;
					}
					else
						alertRange = alertRangeTemp;

					using (var paragraphs = alertRange.Paragraphs)
					{
						// A single paragraph always uses paragraph index 0 in its cache key.
						if (paragraphs.Count == 1)
						{
							using (var p = paragraphs.First)
							using (var range = p.Range)
							{
								var paragraphInfo = GetParagraphInfo(p, range, visibleRangeEnd, wnd);
								var key = Tuple.Create(alertKey, 0);
								visibleAlertsSet.Add(key);
								return GetAlertPositionInfo(key, alertRange, wnd, paragraphInfo);
							}
						}
						else
						{
							int alertTop = 0; bool shouldSetAlertTop = true; int idx = 0;
							// Each paragraph's part is clipped to the alert range. idx counts only
							// the paragraphs that are measured, and the top comes from the first
							// measured paragraph.
							var alertPositions = paragraphs.SelectMany(p =>
							{
								using (p)
								using (var range = p.Range)
								{// skip ¶ paragraph
									// A paragraph of at most one character holding only a break, a
									// space or nothing adds no rectangles and uses no index.
									if (range.End - range.Start <= 1)
									{
										if (range.Text == "\r" || range.Text == " " || range.Text == "\n" || range.Text == "") // chinese lamguage cause this
											return new List<AlertPositionInfo>();
									}

									using (var rangeDup = range.Duplicate)
									{
										if (rangeDup.Start < alertRange.Start)
											rangeDup.Start = alertRange.Start;
										if (rangeDup.End > alertRange.End)
											rangeDup.End = alertRange.End;

										// Paragraph data is keyed by the full paragraph range, not
										// by the clipped part.
										var paragraphInfo = GetParagraphInfo(p, range, visibleRangeEnd, wnd);
										var key = Tuple.Create(alertKey, idx++);
										visibleAlertsSet.Add(key);
										var res = GetAlertPositionInfo(key, rangeDup, wnd, paragraphInfo);
										if (shouldSetAlertTop)
										{
											alertTop = res.Item1;
											shouldSetAlertTop = false;
										}
										return res.Item2;
									}
								}
							}).ToList();
							// alertTop stays 0 when every paragraph was skipped.
							return Tuple.Create(alertTop, alertPositions);
						}
					}
				}
			}
			catch (Exception e)
			{
				// A failing Word call yields the empty result and leaves the cache as it was.
				log.DebugException("GetAlertPos", e);
				return AlertPositionInfo.EmptyRes.ToTuple();
			}
			finally
			{
				if (shouldDisposeAlertRange && alertRange != null)
					alertRange.Dispose();
			}

			// Reached only when no range was passed.
			return AlertPositionInfo.EmptyRes.ToTuple();
		}

		/// <summary>
		/// Measures the first and last characters. When both are on one line it builds one
		/// rectangle; otherwise it walks the words and groups them into one rectangle per line. The
		/// result is stored in the cache under the given key.
		/// </summary>
		private Tuple<int, List<AlertPositionInfo>> GetAlertPositionInfo(Tuple<string, int> alertIdAndParagraphNumber, Range range,
			Window wnd, ParagraphInfo paragraphInfo)
		{
			using (var font = range.Font)
			{
				var paragraphSpaceAfter = paragraphInfo.spaceAfter;
				var paragraphLineSpacingRule = paragraphInfo.paragraphLineSpacingRule;
				var paragraphLineSpacing = paragraphInfo.paragraphLineSpacing;

				var fontSize = font.Size;
				var isFontSizeCorrupted = IsFontSizeCorrupted(fontSize);
				bool hasNewLines = false;

				var start = range.Start;
				var end = range.End;
				// An empty range gives top -1 and no rectangles, and nothing is cached.
				if (start >= end)
				{
					return Tuple.Create(-1, new List<AlertPositionInfo>());
				}
				int x0, y0, w0, h0, x1, y1, w1, h1, fullWidth;
				using (var tmpRange = range.Duplicate)
				{
					tmpRange.SetRange(start, start + 1);
					wnd.GetPoint(out x0, out y0, out w0, out h0, tmpRange);
					tmpRange.SetRange(end - 1, end);
					wnd.GetPoint(out x1, out y1, out w1, out h1, tmpRange);

					hasNewLines = y0 != y1;

					// Example: x0 100, x1 180 and w1 8 give a width of 88.
					fullWidth = x1 - x0 + w1; //Calculate full width by hand
				}

				var lastCharPos = new CharPosition(x1, y1, w1, h1);
				var firstCharPos = new CharPosition(x0, y0, w0, h0);

				//do not calculate postion if all is the same except floating point errors
				if (alertsPositionCache.ContainsKey(alertIdAndParagraphNumber))
				{
					var positionInfoOld = alertsPositionCache[alertIdAndParagraphNumber];
					if (positionInfoOld.FirstChar.IsCoordEqual(firstCharPos)
						&& positionInfoOld.LastChar.IsCoordEqual(lastCharPos))
					{
						// The cached result is reused only when x, width and height of both end
						// characters are unchanged and both moved by the same Y. Example: first
						// 300 to 260 and last 320 to 280 give 40 at each end, so the cached
						// rectangles are shifted. Unequal moves lead to a full measurement.
						var yMoveOld = positionInfoOld.FirstChar.Y - firstCharPos.Y;
						var yMoveNew = positionInfoOld.LastChar.Y - lastCharPos.Y;
						if (yMoveOld == yMoveNew)
						{
							if (yMoveNew != 0)
							{
								var positionInfoNew = positionInfoOld.ShiftPositionByY(yMoveNew);
								alertsPositionCache[alertIdAndParagraphNumber] = new PositionInfoData(firstCharPos, lastCharPos, positionInfoNew);
								return positionInfoNew;
							}
							else
								return positionInfoOld.Position;
						}
					}
					// Removing the entry here lets the Add below succeed after a full measurement.
					alertsPositionCache.Remove(alertIdAndParagraphNumber);
				}

				Tuple<int, List<AlertPositionInfo>> positionInfo;
				if (!hasNewLines)
				{
					// Space-after applies only on the line of the paragraph's last word.
					var spaceAfter = (y0 == paragraphInfo.paragraphLastWordY) ? paragraphSpaceAfter : 0;
					var charFontSize = isFontSizeCorrupted ? GetFontSizeOrZero(range, font) : fontSize;
					positionInfo = Tuple.Create(y0, new List<AlertPositionInfo>()
					{
						new AlertPositionInfo()
						{
							Position = new Rect(x0, y0, fullWidth, h0),
							LineSpacing = GetLineSpacingBottom(font.Name, paragraphLineSpacingRule, paragraphLineSpacing, charFontSize),
							SpaceAfter = spaceAfter
						}
					});
				}
				else
				{
					// Keeps extending the current rectangle while words stay on its Y, and emits
					// it when Y changes. The last open rectangle is added after the loop.
					float maxFontSize = 0;
					var res = new List<AlertPositionInfo>();
					using (var words = range.Words)
					{
						var wordsArr = words.ToArray();

						int firstY = -1; string fontName = "";
						using (var r0 = wordsArr[0])
						{
							wnd.GetPoint(out x0, out y0, out w0, out h0, wordsArr[0]);
							firstY = y0;
							using (var rangeFont = wordsArr[0].Font)
							{
								fontName = rangeFont.Name;
								maxFontSize = isFontSizeCorrupted ? GetFontSizeOrZero(wordsArr[0], rangeFont) : fontSize;
							}
						}
						for (var i = 1; i < wordsArr.Length; i++)
						{
							using (var ri = wordsArr[i])
							{
								// The last word is reset to end at the range's end, so a range
								// clipped mid-word stops there.
								if (i == wordsArr.Length - 1)
								{
									var lastWordStart = wordsArr[i].Start;
									if (wordsArr[i].End != range.End)
										wordsArr[i].SetRange(lastWordStart, range.End);
								}
								wnd.GetPoint(out x1, out y1, out w1, out h1, wordsArr[i]);

								Font wordFont = null;
								try
								{
									if (isFontSizeCorrupted)
									{
										wordFont = wordsArr[i].Font;
										// When sizes are out of range, maxFontSize keeps growing
										// across all lines; it is never reset per line.
										maxFontSize = Math.Max(maxFontSize, GetFontSizeOrZero(wordsArr[i], wordFont));
									}
									else
										maxFontSize = fontSize;

									if (y1 == y0)
									{
										// Widens the line from its starting x to this word's right
										// edge.
										w0 = (x1 - x0 + w1);
										continue;
									}
									res.Add(new AlertPositionInfo()
									{
										Position = new Rect(x0, y0, w0, h0),
										LineSpacing = GetLineSpacingBottom(fontName, paragraphLineSpacingRule, paragraphLineSpacing, maxFontSize),
										SpaceAfter = (paragraphInfo.paragraphLastWordY == y0) ? paragraphSpaceAfter : 0
									});

									if (wordFont == null)
									{
										wordFont = wordsArr[i].Font;
									}

									// The new line's rectangle takes the font name of the word
									// that starts it.
									fontName = wordFont.Name;
									x0 = x1;
									y0 = y1;
									w0 = w1;
									h0 = h1;
								}
								finally
								{
									if (wordFont != null)
										wordFont.Dispose();
								}
							}
						}
						res.Add(new AlertPositionInfo()
						{
							Position = new Rect(x0, y0, w0, h0),
							LineSpacing = GetLineSpacingBottom(fontName, paragraphLineSpacingRule, paragraphLineSpacing, maxFontSize),
							SpaceAfter = (paragraphInfo.paragraphLastWordY == y0) ? paragraphSpaceAfter : 0
						});
						// The top is the first word's Y.
						positionInfo = Tuple.Create(firstY, res);
					}
				}

				alertsPositionCache.Add(alertIdAndParagraphNumber, new PositionInfoData(firstCharPos, lastCharPos, positionInfo));
				return positionInfo;
			}
		}

		/// <summary>
		/// Like GetAlertPositionInfo, but reads the range's own paragraph format, converts
		/// space-after with Application.PointsToPixels, compares the first and last words instead
		/// of characters, and does not cache.
		/// </summary>
		Tuple<int, List<AlertPositionInfo>> GetAlertPositionInfoBasedOnWordSplitting(Range range, Window wnd, int? paragraphLastWordY)
		{
			using (var font = range.Font)
			using (var paragraphFormat = range.ParagraphFormat)
			using (var words = range.Words)
			{
				var paragraphSpaceAfter = paragraphFormat.SpaceAfter;
				var spaceAfter = paragraphSpaceAfter > 0 ? wnd.Application.PointsToPixels(paragraphSpaceAfter, true) : 0;
				var paragraphLineSpacingRule = paragraphFormat.LineSpacingRule;
				var paragraphLineSpacing = paragraphFormat.LineSpacing;

				var fontSize = font.Size;
				var isFontSizeCorrupted = IsFontSizeCorrupted(fontSize);
				int x, y, w, h;

				bool hasNewLines = false;

				// With fewer than two words, the whole range is measured in one call.
				if (words.Count >= 2)
				{
					int x0, y0, w0, h0, x1, y1, w1, h1;
					using (var first = words.First)
					using (var last = words.Last)
					{
						wnd.GetPoint(out x0, out y0, out w0, out h0, first);
						wnd.GetPoint(out x1, out y1, out w1, out h1, last);
					}

					hasNewLines = y0 != y1;

					x = x0;
					y = y0;
					w = x1 - x0 + w1; //Calculate full width by hand
					h = h0;
				}
				else
					wnd.GetPoint(out x, out y, out w, out h, range);

				if (!hasNewLines)
				{
					spaceAfter = (!hasNewLines && y == paragraphLastWordY) ? spaceAfter : 0;
					var charFontSize = isFontSizeCorrupted ? GetFontSizeOrZero(range, font) : fontSize;
					return Tuple.Create(y, new List<AlertPositionInfo>()
					{
						new AlertPositionInfo()
						{
							Position = new Rect(x, y, w, h),
							LineSpacing = GetLineSpacingBottom(font.Name, paragraphLineSpacingRule, paragraphLineSpacing, charFontSize),
							SpaceAfter = spaceAfter
						}
					});
				}

				float maxFontSize = 0;
				{
					var res = new List<AlertPositionInfo>();
					var wordsArr = words.ToArray();

					int firstY = -1; string fontName = "";
					using (var r0 = wordsArr[0])
					{
						wnd.GetPoint(out x, out y, out w, out h, wordsArr[0]);
						firstY = y;
						using (var rangeFont = wordsArr[0].Font)
						{
							fontName = rangeFont.Name;
							maxFontSize = isFontSizeCorrupted ? GetFontSizeOrZero(wordsArr[0], rangeFont) : fontSize;
						}
					}
					for (var i = 1; i < wordsArr.Length; i++)
					{
						using (var ri = wordsArr[i])
						{
							int x1, y1, w1, h1;
							wnd.GetPoint(out x1, out y1, out w1, out h1, wordsArr[i]);

							Font wordsArrI2Font = null;
							try
							{
								if (isFontSizeCorrupted)
								{
									wordsArrI2Font = wordsArr[i].Font;
									maxFontSize = Math.Max(maxFontSize, GetFontSizeOrZero(wordsArr[i], wordsArrI2Font));
								}
								else
									maxFontSize = fontSize;

								// Same line grouping as in GetAlertPositionInfo: words on the
								// current Y widen the rectangle.
								if (y1 == y)
								{
									w = (x1 - x + w1);
									continue;
								}
								res.Add(new AlertPositionInfo()
								{
									Position = new Rect(x, y, w, h),
									LineSpacing = GetLineSpacingBottom(fontName, paragraphLineSpacingRule, paragraphLineSpacing, maxFontSize),
									SpaceAfter = (paragraphLastWordY == y) ? spaceAfter : 0
								});

								if (wordsArrI2Font == null)
								{
									wordsArrI2Font = wordsArr[i].Font;
								}

								fontName = wordsArrI2Font.Name;
								x = x1;
								y = y1;
								w = w1;
								h = h1;
							}
							finally
							{
								if(wordsArrI2Font != null)
									wordsArrI2Font.Dispose();
							}
						}
					}
					res.Add(new AlertPositionInfo()
					{
						Position = new Rect(x, y, w, h),
						LineSpacing = GetLineSpacingBottom(fontName, paragraphLineSpacingRule, paragraphLineSpacing, maxFontSize),
						SpaceAfter = (paragraphLastWordY == y) ? spaceAfter : 0
					});
					return Tuple.Create(firstY, res);
				}
			}
		}

		/// <summary>
		/// After disposal, any publish through these Subjects throws ObjectDisposedException,
		/// including calls to UpdateAlertTopsYield and OnAlertPositionChanged.
		/// </summary>
		public void Dispose()
		{
			alertTopChanged.Dispose();
			alertPositionChanged.Dispose();
		}
	}
}
