namespace Elvera.Batteries
{
    // a property that can be observed and set
    public interface IProperty<T> : IObservableProperty<T>, ISettableProperty<T>
    {
    }
}
