// Stand-in for ReactiveUI's old INotifyPropertyChanging, which no served version has: the framework's
// System.ComponentModel.INotifyPropertyChanging under ReactiveUI's name, so that a ReactiveObject (which
// implements the framework's) implements it too.
namespace ReactiveUI
{
    public interface INotifyPropertyChanging : System.ComponentModel.INotifyPropertyChanging
    {
    }
}
