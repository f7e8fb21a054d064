using System.Runtime.CompilerServices;

// The tests reach the internal upgrade-card strategies (to give them a clock of their own) and the
// premium stand-in's SetPremium.
[assembly: InternalsVisibleTo("Elvera.Tests")]
