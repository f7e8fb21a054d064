using System.Collections.Generic;
using Elvera.Services.CoreApi.Enums;

namespace Elvera.UI.Classic.Settings.Interfaces;

/// <summary>
/// The English dialect the user writes in, as the settings keep it.
/// </summary>
public interface IDialectViewModel
{
  Dialect Dialect { get; set; }

  IEnumerable<Dialect> ValidDialects { get; }
}
