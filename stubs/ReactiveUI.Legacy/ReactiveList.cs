// Stand-in for ReactiveUI's old ReactiveList<T>, which no served version has: a list that tells WPF of
// each change, with AddRange.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ReactiveUI
{
    public class ReactiveList<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }
    }
}
