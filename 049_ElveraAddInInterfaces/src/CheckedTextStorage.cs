/*
 * Groups a checked text's light state, its alert metadata and the document text.
 */
using Elvera.Api.Data;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public class CheckedTextStorage
  {
    public CheckedTextLightState LightState { get; }

    public IReadOnlyList<Alert> Meta { get; }

    public string DocText { get; }
  }
}
