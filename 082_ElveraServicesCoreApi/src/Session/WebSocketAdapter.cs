/*
 * Wraps a WebSocketSharp socket behind ICapiWebSocket, passing connect, close and send calls
 * straight through and re-raising the socket's open, message, error and close events as the
 * interface's own events with converted payloads. The constructor attaches the handlers and
 * Dispose detaches them, then disposes the socket on a background long-running task.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Elvera.Common.Batteries.Events;
using Elvera.Common.Logging;
using Elvera.Services.CoreApi.Interfaces;
using LanguageExt;

namespace Elvera.Services.CoreApi.Session
	{

	internal class WebSocketAdapter : ICapiWebSocket
		{

		internal WebSocketAdapter(
			WebSocketSharp.WebSocket webSocket
		)
			{
			_webSocket = webSocket;
			// These handlers stay attached until Dispose removes them.
			this._webSocket.OnOpen += SocketOpen;
			this._webSocket.OnMessage += SocketMessage;
			this._webSocket.OnError += SocketError;
			this._webSocket.OnClose += SocketClose;
			}


		public void Dispose()
			{
			// Detaching first stops events raised during teardown from reaching this adapter's
			// subscribers.
			this._webSocket.OnOpen -= SocketOpen;
			this._webSocket.OnMessage -= SocketMessage;
			this._webSocket.OnError -= SocketError;
			this._webSocket.OnClose -= SocketClose;

			var cts = new System.Threading.CancellationTokenSource();
			// Task may have been cancelled but the thread it is executing on might be stuck unable to connect to the websocket
			// This guarantees that we will allow the thread used to dispose of the websocket only have 1 minute to dispose of it before abandoning it
			cts.CancelAfter(TimeSpan.FromMinutes(1));

			// Timing starts before the task is queued, so the logged time covers queueing plus the
			// dispose attempt.
			Stopwatch stopwatch = new();
			stopwatch.Start();
			// Dispose returns without waiting, so callers never see when or whether the socket was
			// actually disposed.
			Task.Factory.StartNew( () => {
				try
					{
					(_webSocket as IDisposable)?.Dispose();
					}
				catch (Exception e2)
					{
					_logger.Error(e2, "Error disposing WebSocketAdapter.");
					}
			}, cts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).ContinueWith(task => {
				if (task.IsCanceled)
					{
					_logger.Error($"Failed to dispose WebSocketAdapter within 1 minute (actual time: {stopwatch.ElapsedMilliseconds}MS). This may lead to resource leaks.");
					}

				// The token source is released only in the continuation, after the task has ended
				// or been cancelled.
				cts.Dispose();
			});
			}


		public void ConnectAsync()
			{
			this._webSocket.ConnectAsync();
			}


		public void CloseAsync(
			WebSocketSharp.CloseStatusCode code
		)
			{
			this._webSocket.CloseAsync(code);
			}


		public void SendAsync(
			string data,
			Action<bool> completed
		)
			{
			this._webSocket.SendAsync(data, completed);
			}


		public event Event<CloseEvent> OnClose;

		public event Event<ErrorEvent> OnError;

		public event Event<MessageEvent> OnMessage;

		public event Event OnOpen;


		private void SocketOpen(
			object                 sender,
			EventArgs e
		)
			{
			this.OnOpen?.Invoke();
			}


		private void SocketMessage(
			object                          sender,
			WebSocketSharp.MessageEventArgs e
		)
			{
			// Both the text and the raw bytes of the frame are passed on.
			this.OnMessage?.Invoke(new MessageEvent(e.Data, e.RawData));
			}


		private void SocketError(
			object                         sender,
			WebSocketSharp.ErrorEventArgs e
		)
			{
			// Only the error message is forwarded; the exception is always None here.
			this.OnError?.Invoke(new ErrorEvent(e.Message, Option<Exception>.None));
			}


		private void SocketClose(
			object                        sender,
			WebSocketSharp.CloseEventArgs e
		)
			{
			this.OnClose?.Invoke(new CloseEvent(e.Code, e.Reason));
			}


		private static readonly ILogger _logger = LoggingManager.GetLogger<WebSocketAdapter>();

		private readonly WebSocketSharp.WebSocket _webSocket;
		}

	}
