/*
 * Represents one selectable turnaround option in a reactive view, holding its label, price,
 * per-word rate and availability. A shared observable of the selected option type drives IsChecked
 * by comparing each emitted value with this instance's type. IsRecommended follows IsEnabled only
 * when the constructor flag is set. UpdateTurnaroundOption refreshes everything from a
 * TurnaroundOption record.
 */
namespace Elvera.AddIn.UI.ViewModel
{
  using Elvera.Api.Data;
  using Interfaces;
  using System;
  using System.Linq.Expressions;
  using System.Reactive.Linq;
  using ReactiveUI;

  public class TurnaroundOptionViewModel : ReactiveObject, ITurnaroundOptionViewModel
  {
    private readonly Func<TurnaroundOptionType, string> getLabel;
    private TurnaroundOptionType turnaroundOptionType;
    private bool isEnabled;
    private string label;
    private double price;
    private double perWord;
    private readonly ObservableAsPropertyHelper<bool> isChecked;
    private readonly ObservableAsPropertyHelper<bool> isRecommended;

    public string CurrencySymbol { get; } = "$";

    public TurnaroundOptionViewModel(
      Func<TurnaroundOptionType, string> getLabel,
      IObservable<TurnaroundOptionType> checkedObservable,
      TurnaroundOptionType turnaroundOptionType,
      ReactiveCommand clickOnTurnaroudOption,
      bool isRecommended = false)
    {
      this.getLabel = getLabel;
      // The label starts from the getLabel fallback until UpdateTurnaroundOption supplies data.
      Label = this.getLabel(turnaroundOptionType);
      // Stays false unless the constructor flag is true, then tracks IsEnabled, so a disabled
      // option is never shown as recommended.
      this.isRecommended = this.WhenAny(x => x.IsEnabled, (x =>
          isRecommended &&
          x.GetValue())).
        ToProperty(this, x => x.IsRecommended, initialValue: false);
      // Set before subscribing to checkedObservable so that any value emitted on subscription is
      // compared against this type.
      TurnaroundOptionType = turnaroundOptionType;
      ClickOnTurnaroudOption = clickOnTurnaroudOption;

      // The lambda reads the property on each emission, so a later type change affects only values
      // that arrive after it.
      isChecked = checkedObservable.
        Select(x => Equals(x, TurnaroundOptionType)).
        ToProperty(this, x => x.IsChecked, initialValue: false);
    }

    public ReactiveCommand ClickOnTurnaroudOption { get; }

    public TurnaroundOptionType TurnaroundOptionType
    {
      get { return turnaroundOptionType; }
      set { this.RaiseAndSetIfChanged(ref turnaroundOptionType, value); }
    }

    public bool IsEnabled
    {
      get { return isEnabled; }
      set { this.RaiseAndSetIfChanged(ref isEnabled, value); }
    }

    public string Label
    {
      get { return label; }
      set { this.RaiseAndSetIfChanged(ref label, value); }
    }

    public double Price
    {
      get { return price; }
      set { this.RaiseAndSetIfChanged(ref price, value); }
    }

    public double PerWord
    {
      get { return perWord; }
      set { this.RaiseAndSetIfChanged(ref perWord, value); }
    }

    public bool IsChecked => isChecked.Value;

    public bool IsRecommended => isRecommended.Value;

    public void UpdateTurnaroundOption(TurnaroundOption turnaroundOption)
    {
      // A null record disables the option and returns, leaving price, per-word rate, label and
      // type unchanged.
      IsEnabled = turnaroundOption?.IsAvailable ?? false;
      if (turnaroundOption == null)
      {
        return;
      }
      if (IsEnabled)
      {
        Price = turnaroundOption.Price;
        PerWord = turnaroundOption.PricePerWord;
        Label = turnaroundOption.Label;
      }
      else
      {
        // An unavailable option keeps its previous price and per-word rate. Only the label falls
        // back to getLabel.
        Label = getLabel(turnaroundOption.Type);
      }
      TurnaroundOptionType = turnaroundOption.Type;
    }
  }
}
