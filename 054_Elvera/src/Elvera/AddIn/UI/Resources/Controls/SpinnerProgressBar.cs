/*
 * Draws a circular progress indicator whose filled arc is animated from zero up to the current
 * percentage. A binding TargetUpdated handler reads the bound value as a fraction, scales it to
 * 0–100 and remembers it, and it starts an animation when the control is visible; becoming visible
 * again replays the animation from zero to the remembered value. Each animation clamps its
 * endpoints and builds a storyboard that moves the end point of the arc named AnimatedArcEnd along
 * the circle, switching its large-arc flag at the half-circle mark. It also places the static arc
 * CurrentArcEnd at the starting position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Elvera.AddIn.UI.Resources.Controls
{
	public partial class SpinnerProgressBar : UserControl
	{

		public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
			name: nameof(IsBusy),
			propertyType: typeof(bool),
			ownerType: typeof(SpinnerProgressBar),
			typeMetadata: new FrameworkPropertyMetadata(false)
		);

		public static readonly DependencyProperty PercentProperty = DependencyProperty.Register(
			name: nameof(Percent),
			propertyType: typeof(double),
			ownerType: typeof(SpinnerProgressBar),
			typeMetadata: new FrameworkPropertyMetadata(0.0)
		);

		public static readonly DependencyProperty ProgressForegroundProperty = DependencyProperty.Register(
			name: nameof(ProgressForeground),
			propertyType: typeof(Brush),
			ownerType: typeof(SpinnerProgressBar),
			typeMetadata: new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(74, 110, 224)))
		);

		public static readonly DependencyProperty ProgressBackgroundProperty = DependencyProperty.Register(
			name: nameof(ProgressBackground),
			propertyType: typeof(Brush),
			ownerType: typeof(SpinnerProgressBar),
			typeMetadata: new FrameworkPropertyMetadata(new SolidColorBrush(Color.FromRgb(228, 230, 242)))
		);

		public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
			name: nameof(Message),
			propertyType: typeof(string),
			ownerType: typeof(SpinnerProgressBar),
			typeMetadata: new FrameworkPropertyMetadata(string.Empty)
		);

		public bool IsBusy
		{
			get { return (bool) this.GetValue(IsBusyProperty); }
			set { this.SetValue(IsBusyProperty, value); }
		}

		public double Percent
		{
			get { return (double) this.GetValue(PercentProperty); }
			set { this.SetValue(PercentProperty, value); }
		}

		public Brush ProgressForeground
		{
			get { return (Brush) this.GetValue(ProgressForegroundProperty); }
			set { this.SetValue(ProgressForegroundProperty, value); }
		}

		public Brush ProgressBackground
		{
			get { return (Brush) this.GetValue(ProgressBackgroundProperty); }
			set { this.SetValue(ProgressBackgroundProperty, value); }
		}

		public string Message
		{
			get { return (string) this.GetValue(MessageProperty); }
			set { this.SetValue(MessageProperty, value); }
		}

		/// <summary>
		/// Shared by the point and the large-arc animations, so their key times refer to the same
		/// timeline.
		/// </summary>
		private const int DurationMs = 700;

		/// <summary>
		/// Last percentage on the 0–100 scale seen by the binding handler. It starts at 0, which
		/// the clamp raises to 0.1.
		/// </summary>
		private double lastPercentValue = 0;

		public SpinnerProgressBar()
		{
			InitializeComponent();
			// Subscribed once per instance; the handler replays the animation every time IsVisible
			// turns true.
			IsVisibleChanged += ProgressBar_IsVisibleChanged;
		}

		private void ProgressBar_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((bool) e.NewValue)
			{
				// Run animation when the control become visible again
				AnimateProgressBar(0, lastPercentValue);
			}
		}

		/// <summary>
		/// Reads whichever property the binding just updated, not Percent, and treats it as a
		/// fraction, so 0.42 becomes 42.
		/// </summary>
		private void ProgressPercentRect_OnTargetUpdated(object sender, DataTransferEventArgs e)
		{
			if (sender is Grid grid)
			{
				// it is assumed that the order of properties in XAML matches with the property setters order (Percent and Visibility)
				double percent = (double) grid.GetValue(e.Property) * 100;
				if (grid.Visibility == Visibility.Visible)
				{
					// when scrolling through the grammar check results it happened that PercentProperty setter was invoked first and then VisibilityProperty
					AnimateProgressBar(0, percent);
				}

				// Stored even while hidden, so the visibility handler can later animate to the
				// latest value.
				lastPercentValue = percent;
			}
		}

		private void AnimateProgressBar(double percentFrom, double percentTo)
		{
			// Percentages are kept between 0.1 and 99.8,
			// otherwise the rendering artifacts are visible
			if (percentFrom <= 0.1)
			{
				percentFrom = 0.1;
			}

			if (percentTo <= 0.1)
			{
				percentTo = 0.1;
			}

			if (percentFrom >= 99.8)
			{
				percentFrom = 99.8;
			}

			if (percentTo >= 99.8)
			{
				percentTo = 99.8;
			}

			// PointAnimationUsingPath with small path will not work properly when starting and stopping at the same point, 
			// so we have to shift arc end few pixels to avoid issues with the applied easing.
			if (Math.Abs(percentFrom - percentTo) < 0.01)
			{
				// The shift happens after clamping, so with both ends at 0.1 the arc runs from 0.1
				// to 0.2.
				percentTo += 0.1;
			}

			// HoldEnd keeps the arc at its final point once the storyboard ends instead of
			// reverting. Begin(this) resolves the target name AnimatedArcEnd in this control's
			// name scope.
			var sb = new Storyboard {FillBehavior = FillBehavior.HoldEnd};
			PointAnimationUsingPath pathAnimation = GetPathAnimation(percentFrom, percentTo, DurationMs);
			sb.Children.Add(pathAnimation);
			BooleanAnimationUsingKeyFrames isLargeArcAnimation = GetIsLargeArcAnimation(percentFrom, percentTo, DurationMs);
			sb.Children.Add(isLargeArcAnimation);
			// Sets the static arc directly, while the two animations change AnimatedArcEnd only
			// once the storyboard runs.
			AdjustCurrentArc(percentFrom, percentTo, sb);
			sb.Begin(this);
		}

		/// <summary>
		/// Builds the path that AnimatedArcEnd's end point follows from the from-percentage to the
		/// to-percentage, and pins AnimatedArcStart at the lower of the two.
		/// </summary>
		private PointAnimationUsingPath GetPathAnimation(double percentFrom, double percentTo, int durationMs)
		{
			bool isIncreasing = percentTo > percentFrom;

			// An ArcSegment needs IsLargeArc for spans over half the circle, or it would take the
			// shorter way round.
			bool isArcLongerThanCircleHalf = Math.Abs(percentFrom - percentTo) > 50;
			// A percentage p becomes angle 90° − 360°·p/100 on a circle of radius 50 centred at
			// (50,50), with y flipped for screen coordinates: 0% gives (50,0) at the top, 25%
			// gives (100,50) and 50% gives (50,100).
			double xFrom = 50 + 50 * Math.Cos(Math.PI / 2 - 2 * Math.PI * percentFrom / 100);
			double yFrom = 50 - 50 * Math.Sin(Math.PI / 2 - 2 * Math.PI * percentFrom / 100);
			double xTo = 50 + 50 * Math.Cos(Math.PI / 2 - 2 * Math.PI * percentTo / 100);
			double yTo = 50 - 50 * Math.Sin(Math.PI / 2 - 2 * Math.PI * percentTo / 100);

			double xStart = isIncreasing ? xFrom : xTo;
			double yStart = isIncreasing ? yFrom : yTo;
			// The path always runs from the from-point to the to-point, so a decrease sweeps
			// counterclockwise, back toward the top.
			var sweepDirection = isIncreasing ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;

			var pathFigures = new PathFigureCollection
			{
				new PathFigure(
					new Point(xFrom, yFrom),
					new List<PathSegment>
					{
						new ArcSegment(
							new Point(xTo, yTo),
							new Size(50, 50),
							0,
							isArcLongerThanCircleHalf,
							sweepDirection,
							false
						)
					},
					false
				)
			};

			// The arc is anchored at the smaller percentage, e.g. 0.1 when animating up from the
			// clamped zero, while only the end point moves.
			AnimatedArcStart.StartPoint = new Point(xStart, yStart);

			var pathAnimation = new PointAnimationUsingPath
			{
				PathGeometry = new PathGeometry(pathFigures),
				Duration = new Duration(TimeSpan.FromMilliseconds(durationMs)),
				AccelerationRatio = 0,
				DecelerationRatio = 0.3
			};
			Storyboard.SetTargetProperty(pathAnimation, new PropertyPath(ArcSegment.PointProperty));
			Storyboard.SetTargetName(pathAnimation, nameof(AnimatedArcEnd));
			return pathAnimation;
		}

		/// <summary>
		/// Schedules when AnimatedArcEnd's large-arc flag flips, at the moment the visible span
		/// between the fixed start and the moving end crosses 50%.
		/// </summary>
		private BooleanAnimationUsingKeyFrames GetIsLargeArcAnimation(double percentFrom, double percentTo, int durationMs)
		{
			bool isIncreasing = percentTo > percentFrom;
			bool isArcLongerThanCircleHalf = Math.Abs(percentFrom - percentTo) > 50;

			var isLargeArcKeyFrames = new BooleanKeyFrameCollection();
			if (isIncreasing)
			{
				isLargeArcKeyFrames.Add(new DiscreteBooleanKeyFrame(false, KeyTime.FromPercent(0)));
				if (isArcLongerThanCircleHalf)
				{
					// E.g. from 0.1 to 80.1 the span is 80, and the flag turns true at 50/80 =
					// 0.625 of the duration, when the end has travelled 50 points.
					isLargeArcKeyFrames.Add(new DiscreteBooleanKeyFrame(true, KeyTime.FromPercent(50 / Math.Abs(percentFrom - percentTo))));
				}
			}
			else
			{
				isLargeArcKeyFrames.Add(new DiscreteBooleanKeyFrame(isArcLongerThanCircleHalf, KeyTime.FromPercent(0)));
				if (isArcLongerThanCircleHalf)
				{
					// E.g. from 90.1 down to 0.1 the span starts large and turns small at 40/90 ≈
					// 0.44 of the duration, when 50 points remain.
					isLargeArcKeyFrames.Add(new DiscreteBooleanKeyFrame(false, KeyTime.FromPercent((Math.Abs(percentFrom - percentTo) - 50) / Math.Abs(percentFrom - percentTo))));
				}
			}

			var isLargeArcAnimation = new BooleanAnimationUsingKeyFrames
			{
				Duration = new Duration(TimeSpan.FromMilliseconds(durationMs)),
				AccelerationRatio = 0,
				DecelerationRatio = 0.3,
				KeyFrames = isLargeArcKeyFrames
			};
			Storyboard.SetTargetProperty(isLargeArcAnimation, new PropertyPath(ArcSegment.IsLargeArcProperty));
			Storyboard.SetTargetName(isLargeArcAnimation, nameof(AnimatedArcEnd));
			return isLargeArcAnimation;
		}

		/// <summary>
		/// Ends the static arc at the lower of the two percentages, the part that stays filled
		/// throughout, and marks it large above 50%; for 30→70 it ends at 30% as a small arc.
		/// </summary>
		private void AdjustCurrentArc(double percentFrom, double percentTo, Storyboard sb)
		{
			bool isIncreasing = percentTo > percentFrom;
			double xFrom = 50 + 50 * Math.Cos(Math.PI / 2 - 2 * Math.PI * percentFrom / 100);
			double yFrom = 50 - 50 * Math.Sin(Math.PI / 2 - 2 * Math.PI * percentFrom / 100);
			double xTo = 50 + 50 * Math.Cos(Math.PI / 2 - 2 * Math.PI * percentTo / 100);
			double yTo = 50 - 50 * Math.Sin(Math.PI / 2 - 2 * Math.PI * percentTo / 100);
			CurrentArcEnd.Point = isIncreasing ? new Point(xFrom, yFrom) : new Point(xTo, yTo);
			CurrentArcEnd.IsLargeArc = isIncreasing ? percentFrom > 50 : percentTo > 50;
		}
	}
}
