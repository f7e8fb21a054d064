/*
 * Holds a document's tracking ID and a session counter starting at 1; the private constructor
 * leaves the Create factories as the only way to build one.
 */
using System;
using System.Globalization;

namespace Elvera.AddIn.Interfaces
{
  public class DocumentTrackingSessionStorage
  {
    private const int FirstSessionId = 1;

    public string DocId { get; set; }

    public int SessionId { get; set; }

    private DocumentTrackingSessionStorage()
    {
    }

    public void IncrementSessionId() => ++this.SessionId;

    /// <summary>
    /// The new ID is the current time as Windows file-time UTC ticks, written as an
    /// invariant-culture decimal string.
    /// </summary>
    public static DocumentTrackingSessionStorage Create() => DocumentTrackingSessionStorage.Create(((ulong) DateTime.Now.ToFileTimeUtc()).ToString(CultureInfo.InvariantCulture));

    public static DocumentTrackingSessionStorage Create(
      string docId,
      int? sessionId = null)
    {
      return new DocumentTrackingSessionStorage()
      {
        DocId = docId,
        SessionId = sessionId ?? FirstSessionId
      };
    }
  }
}
