/*
 * Base class for view models that raises PropertyChanged, either directly or through the library's
 * InvokeExt extension, and registers a custom type description provider for component-model
 * lookups.
 */
using System.ComponentModel;
using ExtLib.PropertyChanged;

namespace Core.Setting
{
    [TypeDescriptionProvider(typeof(ViewModelTypeDescriptionProvider))]
    public abstract class AViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        // OnPropertyChanged ：被呼叫的函式其名稱，與其指定的堆疊框架的父方法的名稱相同
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // The null-conditional call skips raising the event when no handler is subscribed.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        protected void OnPropertyChangedExt([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.InvokeExt(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
