/*
 * Tone icon state for the ribbon view model: emoji and institution logo URIs, hint text, two
 * flags, and an Invalidated Unit stream.
 */
using Elvera.AddIn.Interfaces.ViewModels;
using Elvera.Batteries.FSharp;
using System;

namespace Elvera.AddIn.Interfaces
{
  public interface IToneDetectorIconViewModel : IDisposable
  {
    Uri EmojiIconUri { get; }

    Uri InstitutionLogoIconUri { get; }

    string IconHint { get; }
    bool IsEmotionAvailable { get; }

    bool IsOffBrandTone { get; }

    IObservable<System.Reactive.Unit> Invalidated { get; }
  }
}
