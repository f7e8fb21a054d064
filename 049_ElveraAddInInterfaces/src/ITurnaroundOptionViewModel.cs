/*
 * One turnaround option's type and price, refreshed from a TurnaroundOption through
 * UpdateTurnaroundOption.
 */
using Elvera.Api.Data;

namespace Elvera.AddIn.Interfaces
{
  public interface ITurnaroundOptionViewModel
  {
    TurnaroundOptionType TurnaroundOptionType { get; }

    double Price { get; }

    void UpdateTurnaroundOption(TurnaroundOption turnaroundOption);
  }
}
