/*
 * Base class for INotifyPropertyChanged; calling OnPropertyChanged from a property setter raises
 * the event with that property's name, filled in by CallerMemberName, and this as sender.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Velnora.ComponentModel;

namespace Velnora.ComponentModel
{
    public class NotifiableModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
