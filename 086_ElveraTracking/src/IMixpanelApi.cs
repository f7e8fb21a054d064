/*
 * Disposable contract that sends a property dictionary or flushes, each returning a success flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace Elvera.Tracking
{
	public interface IMixpanelApi : IDisposable
	{
		Task<bool> Send(IDictionary<string, object> data);
		Task<bool> Flush();
	}
}
