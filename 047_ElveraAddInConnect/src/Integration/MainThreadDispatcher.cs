/*
 * Wraps a WPF Dispatcher to run delegates on its thread and to retry, on that thread, calls that
 * fail with a COM error.
 */
using System;
using Elvera.AddIn.Connect.OfficeWindow;
using Elvera.Batteries;
using Elvera.Logging;
using System.Runtime.InteropServices;
using System.Windows.Threading;

namespace Elvera.AddIn.Connect.Integration;

public class MainThreadDispatcher : IMainThreadDispatcher
{
	private readonly Dispatcher dispatcher;

	private readonly ILoggerEx log = Elvera.Logging.Logging.GetLogger<OfficeWindowFactory>();

	public MainThreadDispatcher(Dispatcher mainThreadDispatcher)
	{
		dispatcher = Guard.CheckIfNull(mainThreadDispatcher, "mainThreadDispatcher");
	}

	public T Invoke<T>(Func<T> func)
	{
		return dispatcher.Invoke(func);
	}

	public DispatcherOperation BeginInvoke<T>(DispatcherPriority priority, Func<T> func)
	{
		return dispatcher.BeginInvoke(priority, (Delegate)func);
	}

	/// <summary>
	/// The action runs on the current thread first; only a COMException triggers a second, blocking
	/// run on the dispatcher thread. The action can therefore run twice. Other exceptions
	/// propagate.
	/// </summary>
	public T WithMainThreadFallback<T>(Func<T> action)
	{
		try
		{
			return action();
		}
		catch (COMException ex)
		{
			log.DebugException("Action failed on a background thread.", ex);
			return Invoke(action);
		}
	}
}
