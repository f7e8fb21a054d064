/*
 * Computes summary statistics over integer millisecond timings and holds the closure classes that
 * connect a WebSocket's message event to ping timing. PingSender restarts a shared Stopwatch and
 * pushes a ping JSON string onto a subject. MeasurementRecorder stops that same Stopwatch when a
 * reply arrives and passes the elapsed time to submitMeasurement. It then writes the returned list
 * and push time back into shared refs. OutstandingCounter folds message texts into a running
 * count, and ZeroCountChecker tests that count for zero. calculateMetrics turns a list of timings
 * into count, min, max, range, mean and sample standard deviation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Subjects;
using Elvera.Logging;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using WebSocketSharp;

namespace Elvera.Api
{
  public static partial class Metrics
  {
    /// <summary>
    /// Reads the static logger field held in StartupCode.Metrics.
    /// </summary>
    internal static ILoggerEx metricsLogger => StartupCode.Metrics.logger;

    /// <summary>
    /// The list must be non-empty or ArgumentException is thrown. Example: [10; 20; 30] gives ct 3,
    /// min 10, max 30, range 20, avg 20, and stddev sqrt((100+0+100)/2) = 10.
    /// </summary>
    internal static IDictionary<string, double> calculateMetrics(FSharpList<int> measurements)
    {
      double count = measurements.Length;
      if (measurements.IsEmpty)
        throw new ArgumentException(LanguagePrimitives.ErrorStrings.InputSequenceEmptyString, "list");

      // Min and max are seeded from the head, so the scan can start at the tail and needs only one
      // pass.
      int bottom = measurements.Head;
      int top = measurements.Head;
      for (FSharpList<int> rest = measurements.Tail; !rest.IsEmpty; rest = rest.Tail)
      {
        int value = rest.Head;
        if (value < bottom)
          bottom = value;
        if (value > top)
          top = value;
      }
      double bottomValue = bottom;
      double topValue = top;

      double sum = 0.0;
      int items = 0;
      // The mean is found by mapping each value to double and summing; for a non-empty list, items
      // equals count.
      for (FSharpList<double> l = ListModule.Map<int, double>(new Metrics.MeasurementToDouble(), measurements);
        !l.IsEmpty;
        l = l.Tail)
      {
        sum += l.Head;
        items++;
      }
      double mean = sum/items;

      double numerator = 0.0;
      for (FSharpList<int> i = measurements; !i.IsEmpty; i = i.Tail)
      {
        int value = i.Head;
        numerator += Math.Pow((double) value - mean, 2);
      }

      // Dividing by count - 1 gives the sample standard deviation; a single measurement yields
      // 0/0, so stddev is NaN.
      double stdDev = Math.Sqrt(numerator/(count - 1.0));
      return ExtraTopLevelOperators.CreateDictionary<string, double>(
          FSharpList<Tuple<string, double>>.Cons(
            new Tuple<string, double>("ct", count),
            FSharpList<Tuple<string, double>>.Cons(
              new Tuple<string, double>("min", bottomValue),
              FSharpList<Tuple<string, double>>.Cons(
                new Tuple<string, double>("max", topValue),
                FSharpList<Tuple<string, double>>.Cons(
                  new Tuple<string, double>("range", topValue - bottomValue),
                  FSharpList<Tuple<string, double>>.Cons(
                    new Tuple<string, double>("avg", mean),
                    FSharpList<Tuple<string, double>>.Cons(
                      new Tuple<string, double>("stddev", stdDev), FSharpList<Tuple<string, double>>.Empty)))))));
    }
    
    /// <summary>
    /// Converts each int measurement to double for the ListModule.Map call in calculateMetrics;
    /// every int converts exactly.
    /// </summary>
    [Serializable]
    internal sealed class MeasurementToDouble : FSharpFunc<int, double>
    {
      [DebuggerNonUserCode]
      internal MeasurementToDouble()
      {
      }

      public override double Invoke(int value)
      {
        return (double) value;
      }
    }

    /// <summary>
    /// Subscribes a delegate to OnMessage of the captured socket and returns null as the F# unit
    /// value.
    /// </summary>
    [Serializable]
    internal sealed class AddMessageHandler : FSharpFunc<EventHandler<WebSocketSharp.MessageEventArgs>, Unit>
    {
      public WebSocketSharp.WebSocket currentWebSocket;

      [DebuggerNonUserCode]
      internal AddMessageHandler(WebSocketSharp.WebSocket currentWebSocket)
      {
        this.currentWebSocket = currentWebSocket;
      }

      public override Unit Invoke(EventHandler<WebSocketSharp.MessageEventArgs> eventDelegate)
      {
        this.currentWebSocket.OnMessage += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Detaches a delegate from OnMessage; only the same delegate instance that was added is
    /// removed, and any other delegate leaves the event unchanged.
    /// </summary>
    [Serializable]
    internal sealed class RemoveMessageHandler : FSharpFunc<EventHandler<WebSocketSharp.MessageEventArgs>, Unit>
    {
      public WebSocketSharp.WebSocket currentWebSocket;

      [DebuggerNonUserCode]
      internal RemoveMessageHandler(WebSocketSharp.WebSocket currentWebSocket)
      {
        this.currentWebSocket = currentWebSocket;
      }

      public override Unit Invoke(EventHandler<WebSocketSharp.MessageEventArgs> eventDelegate)
      {
        this.currentWebSocket.OnMessage -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Adapts a curried F# callback (sender, then event args) into a method matching EventHandler;
    /// InvokeFast applies both arguments in one call.
    /// </summary>
    [Serializable]
    internal sealed class MessageCallbackWrapper
    {
      public FSharpFunc<object, FSharpFunc<WebSocketSharp.MessageEventArgs, Unit>> callback;

      public MessageCallbackWrapper(FSharpFunc<object, FSharpFunc<WebSocketSharp.MessageEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }

      internal void Invoke(object delegateArg0, WebSocketSharp.MessageEventArgs delegateArg1)
      {
        FSharpFunc<object, WebSocketSharp.MessageEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Each call builds a new wrapper and delegate, so a later removal must use the delegate
    /// returned here, not a fresh one.
    /// </summary>
    [Serializable]
    internal sealed class MessageHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<WebSocketSharp.MessageEventArgs, Unit>>, EventHandler<WebSocketSharp.MessageEventArgs>>
    {
      [DebuggerNonUserCode]
      internal MessageHandlerFactory()
      {
      }

      public override EventHandler<WebSocketSharp.MessageEventArgs> Invoke(
        FSharpFunc<object, FSharpFunc<WebSocketSharp.MessageEventArgs, Unit>> callback)
      {
        return new EventHandler<WebSocketSharp.MessageEventArgs>(new Metrics.MessageCallbackWrapper(callback).Invoke);
      }
    }

    /// <summary>
    /// Uses an ordinal exact match, so a pong with extra whitespace or other fields returns false.
    /// </summary>
    internal static class PongMessageMatcher
    {
      internal static bool Invoke(WebSocketSharp.MessageEventArgs msg)
      {
        return string.Equals(msg.Data, "{\"action\":\"pong\"}");
      }
    }

    /// <summary>
    /// Shares its Stopwatch with PingSender and holds refs, so each reply can replace the immutable
    /// list and the push time seen by later calls.
    /// </summary>
    [Serializable]
    internal sealed class MeasurementRecorder
    {
      public Stopwatch stopWatch;
      public FSharpRef<FSharpList<int>> measurements;
      public FSharpRef<DateTime> lastPushTime;

      public MeasurementRecorder(
        Stopwatch stopWatch,
        FSharpRef<FSharpList<int>> measurements,
        FSharpRef<DateTime> lastPushTime)
      {
        this.stopWatch = stopWatch;
        this.measurements = measurements;
        this.lastPushTime = lastPushTime;
      }

      internal void Invoke(WebSocketSharp.MessageEventArgs _arg1)
      {
        // The Stopwatch is stopped before Elapsed is read, so the interval ends at the reply.
        this.stopWatch.Stop();
        // The cast truncates fractional milliseconds; for example, 12.9 ms is stored as 12.
        int num1 = (int) this.stopWatch.Elapsed.TotalMilliseconds;
        int num2 = num1;
        Tuple<FSharpList<int>, DateTime> tuple = Metrics.submitMeasurement(this.measurements.contents,
          this.lastPushTime.contents, num2);
        DateTime item2 = tuple.Item2;
        FSharpList<int> item1 = tuple.Item1;
        // Both results are written back, so the next reply works from the updated list and push
        // time.
        this.measurements.contents = item1;
        this.lastPushTime.contents = item2;
      }
    }

    /// <summary>
    /// Uses the same subscribe logic as AddMessageHandler, bound to its own captured socket.
    /// </summary>
    [Serializable]
    internal sealed class AddMessageListener : FSharpFunc<EventHandler<WebSocketSharp.MessageEventArgs>, Unit>
    {
      public WebSocketSharp.WebSocket currentWebSocket;

      [DebuggerNonUserCode]
      internal AddMessageListener(WebSocketSharp.WebSocket currentWebSocket)
      {
        this.currentWebSocket = currentWebSocket;
      }

      public override Unit Invoke(EventHandler<WebSocketSharp.MessageEventArgs> eventDelegate)
      {
        this.currentWebSocket.OnMessage += eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Uses the same unsubscribe logic as RemoveMessageHandler; the delegate passed in must be the
    /// instance that was added.
    /// </summary>
    [Serializable]
    internal sealed class RemoveMessageListener : FSharpFunc<EventHandler<WebSocketSharp.MessageEventArgs>, Unit>
    {
      public WebSocketSharp.WebSocket currentWebSocket;

      [DebuggerNonUserCode]
      internal RemoveMessageListener(WebSocketSharp.WebSocket currentWebSocket)
      {
        this.currentWebSocket = currentWebSocket;
      }

      public override Unit Invoke(EventHandler<WebSocketSharp.MessageEventArgs> eventDelegate)
      {
        this.currentWebSocket.OnMessage -= eventDelegate;
        return (Unit) null;
      }
    }

    /// <summary>
    /// Has the same curried-callback adaptation as MessageCallbackWrapper.
    /// </summary>
    [Serializable]
    internal sealed class MessageCallbackAdapter
    {
      public FSharpFunc<object, FSharpFunc<WebSocketSharp.MessageEventArgs, Unit>> callback;

      public MessageCallbackAdapter(FSharpFunc<object, FSharpFunc<WebSocketSharp.MessageEventArgs, Unit>> callback)
      {
        this.callback = callback;
      }

      internal void Invoke(object delegateArg0, WebSocketSharp.MessageEventArgs delegateArg1)
      {
        FSharpFunc<object, WebSocketSharp.MessageEventArgs>.InvokeFast<Unit>(this.callback, delegateArg0, delegateArg1);
      }
    }

    /// <summary>
    /// Builds a new adapter and delegate per call, like MessageHandlerFactory.
    /// </summary>
    [Serializable]
    internal sealed class MessageHandlerAdapterFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<WebSocketSharp.MessageEventArgs, Unit>>, EventHandler<WebSocketSharp.MessageEventArgs>>
    {
      [DebuggerNonUserCode]
      internal MessageHandlerAdapterFactory()
      {
      }

      public override EventHandler<WebSocketSharp.MessageEventArgs> Invoke(
        FSharpFunc<object, FSharpFunc<WebSocketSharp.MessageEventArgs, Unit>> callback)
      {
        return new EventHandler<WebSocketSharp.MessageEventArgs>(new Metrics.MessageCallbackAdapter(callback).Invoke);
      }
    }

    internal static class MessageDataReader
    {
      internal static string Invoke(WebSocketSharp.MessageEventArgs msg)
      {
        return msg.Data;
      }
    }

    /// <summary>
    /// Note the direction of the test: it checks whether the captured message contains the
    /// candidate marker passed in, which is the shape ListModule.Exists needs.
    /// </summary>
    [Serializable]
    internal sealed class MessageContainsFilter : FSharpFunc<string, bool>
    {
      public string msg;

      [DebuggerNonUserCode]
      internal MessageContainsFilter(string msg)
      {
        this.msg = msg;
      }

      public override bool Invoke(string arg00)
      {
        return this.msg.Contains(arg00);
      }
    }

    /// <summary>
    /// A fold step over message texts. The submit prefix is checked first, so such a message adds 1
    /// even if it also contains a finished marker. Otherwise a finished or start marker subtracts
    /// 1; for example, acc 2 becomes 1. Any other message leaves acc unchanged.
    /// </summary>
    internal static class OutstandingCounter
    {
      internal static int Invoke(int acc, string msg)
      {
        if (msg.StartsWith("{\"action\":\"submit_ot\""))
          return acc + 1;
        // The start marker needs a leading comma, so it matches only when action is not the first
        // field.
        return ListModule.Exists<string>(new Metrics.MessageContainsFilter(msg),
          FSharpList<string>.Cons("\"action\":\"finished\"",
            FSharpList<string>.Cons(",\"action\":\"start\"", FSharpList<string>.Empty)))
          ? acc - 1
          : acc;
      }
    }

    /// <summary>
    /// Returns true when the running count reaches zero.
    /// </summary>
    internal static class ZeroCountChecker
    {
      internal static bool Invoke(int delegateArg0)
      {
        return 0 == delegateArg0;
      }
    }

    /// <summary>
    /// Starts the timing that MeasurementRecorder ends, through the Stopwatch they share.
    /// </summary>
    [Serializable]
    internal sealed class PingSender
    {
      public Subject<string> sendMessageSubject;
      public Stopwatch stopWatch;

      public PingSender(Subject<string> sendMessageSubject, Stopwatch stopWatch)
      {
        this.sendMessageSubject = sendMessageSubject;
        this.stopWatch = stopWatch;
      }

      /// <summary>
      /// acc is ignored; the method is shaped to be called with the count value.
      /// </summary>
      internal void Invoke(int acc)
      {
        // Restarting before the send means the measured interval starts no later than the ping
        // goes out.
        this.stopWatch.Restart();
        this.sendMessageSubject.OnNext("{\"action\":\"ping\"}");
      }
    }
  }
}
