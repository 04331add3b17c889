/*
 * Contract for tree nodes that own child models and track expansion state.
 */
using System.Collections.ObjectModel;

namespace MCodeConfig
{
    public interface IModBranchNode 
    {
        ObservableCollection<IModModel> Children { get; }
        bool HasItems { get; }
        bool IsExpanded { get; set; }

        void OnPropertyChanged(string name);
    }
    
}
