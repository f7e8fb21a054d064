/*
 * Current locale data: observable UI and plural cultures, a right-to-left layout flag and a
 * read-only key-to-string resource map.
 */
using System.Collections.Generic;
using System.Globalization;
using Elvera.AddIn.Interfaces.Loc;
using Elvera.Batteries;

namespace Elvera.AddIn.Interfaces
{
    public interface ILocalizableValues
    {
        IObservableProperty<CultureInfo> CurrentCulture { get; }

        IObservableProperty<CultureInfo> PluralCulture { get; }

        IObservableProperty<bool> RTLLayout { get; }

        IReadOnlyDictionary<string, string> Resources { get; }
    }
}
