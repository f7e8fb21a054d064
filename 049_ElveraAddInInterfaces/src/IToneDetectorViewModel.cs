/*
 * Tone panel contract: the emotion list, brand-tone settings and institution details. Close and
 * AutoClose are separate Unit commands, so an explicit close can be told apart from an automatic
 * one; InstitutionLogo is an Option.
 */
using Elvera.AddIn.Interfaces.ToneDetector;
using Elvera.Api.Data;
using Elvera.Batteries;
using LanguageExt;
using ReactiveUI;
using System;
using System.Collections.Generic;

namespace Elvera.AddIn.Interfaces
{
  public interface IToneDetectorViewModel : IDisposable
  {
    ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Close { get; }

    ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> AutoClose { get; }

    IEnumerable<IToneDetectorEmotionStateViewModel> Emotions { get; }

    bool BrandTonesEnabled { get; }

    BrandToneLevel BrandToneLevel { get; }

    Option<string> InstitutionLogo { get; }

    string InstitutionName { get; }
  }
}
