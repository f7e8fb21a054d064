/*
 * Tracks where the sidebar sits on screen and publishes its top and bottom edges as an observable
 * SidebarDimensions value, starting at zero for both. Each layout pass remeasures the control once
 * it is loaded and visible, and publishes only when the top or the height has changed. A hook on
 * the hosting window republishes the last measured bounds for one window message without
 * remeasuring. The view model passed in becomes the data context, and an optional callback runs
 * once WPF reports the control initialized.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Elvera.AddIn.Interfaces;
using Elvera.Batteries;

namespace Elvera.AddIn.UI.View.Sidebar
{
	/// <summary>
	/// This is a root UserControl element of all sidebar content.
	/// </summary>
	public partial class SidebarControl : UserControl, ISidebarControl, ISidebarDimensions
	{
		public const int UpdateNotificationMinHeight = 77;
		public int UpdateNotificationMinHeightProp => UpdateNotificationMinHeight;

		public const int ConnectionStatusNotificationMinHeight = 72;
		public int ConnectionStatusNotificationMinHeightProp => ConnectionStatusNotificationMinHeight;

		public const int ReconnectNotificationMinHeight = 77;
		public int ReconnectNotificationMinHeightProp => ReconnectNotificationMinHeight;

		public IRootViewModel RootViewModel { get; set; }

		public ITrialModeViewModel TrialModeViewModel => RootViewModel.TrialModeViewModel;

		public IPaidModeViewModel PaidModeViewModel => RootViewModel.PaidModeViewModel;

		public UIElement AsUIElement => this;

		private readonly ObservableProperty<SidebarDimensions> dimensions = new ObservableProperty<SidebarDimensions>(new SidebarDimensions
		{
			Top = 0,
			Bottom = 0
		}, true);
		private readonly Action onInitialize;

		[SuppressMessage("FSharpLint", "FL0038", Justification = "Such language naming")]
		public SidebarControl(IRootViewModel rootViewModel, Action onInitialize = null)
		{
			this.onInitialize = onInitialize;
			RootViewModel = rootViewModel;

			// Lazy because the presentation source can only be read once the control is in a
			// visual tree, which is not yet the case in the constructor; the value is first read
			// during a layout pass after loading.
			dpiY = new Lazy<double>(() => PresentationSource.FromVisual(this).CompositionTarget.TransformFromDevice.M22);
			DataContext = RootViewModel;
			InitializeComponent();
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			onInitialize?.Invoke();
		}

		private readonly Lazy<double> dpiY;
		private double DpiY => dpiY.Value;

		private double heightInScreenCoordinates;
		private double top;
		private HwndSource hwndSource;

		private void OnControlBoundsChanged()
		{
			// Both edges are cut to int; for example, top 100.7 with height 250 gives Top 100 and
			// Bottom 350.
			var bottom = top + heightInScreenCoordinates;
			dimensions.Set(new SidebarDimensions
			{
				Top = (int)top,
				Bottom = (int)bottom
			});
		}

		private void UserControl_LayoutUpdated(object sender, EventArgs e)
		{
			// The hook is added at most once, on the first layout pass whose parent has an
			// HwndSource.
			if (hwndSource == null && VisualParent != null)
			{
				hwndSource = PresentationSource.FromVisual((System.Windows.Media.Visual)VisualParent) as HwndSource;
				if (hwndSource != null)
				{
					hwndSource.AddHook(SourceHook);
				}
			}

			if (IsLoaded && IsVisible)
			{
				var newTop = this.PointToScreen(new Point(0, 0)).Y; //Use top to recalculate after showing
				// Divides by the vertical scale; for example, 200 units with M22 of 0.8 gives 250.
				var newHeightInScreenCoordinates = this.ActualHeight / DpiY; //Use actual height to recalculate after changing height

				if ((newTop != top) || (newHeightInScreenCoordinates != heightInScreenCoordinates))
				{
					top = newTop;
					heightInScreenCoordinates = newHeightInScreenCoordinates;
					OnControlBoundsChanged();
				}
			}
		}

		private IntPtr SourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			const int WM_WINDOWPOSCHANGED = 0x0410;

			// Leaves handled unchanged and returns zero, so the window still handles the message
			// normally.
			if (msg == WM_WINDOWPOSCHANGED)
			{
				OnControlBoundsChanged();
			}

			return IntPtr.Zero;
		}

		public IObservableProperty<SidebarDimensions> SidebarDimensions => dimensions;
	}
}
