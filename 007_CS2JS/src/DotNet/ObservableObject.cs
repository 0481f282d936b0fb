using System.ComponentModel;
using CS2JS.DotNet;

namespace CS2JS.DotNet
{
    public class ObservableObject : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// "Attention observers! I'm a poorly named method! A property has changed."
        /// </summary>
        protected void TriggerPropertyChanged(string name)
        {
            // Lets the derived class react first, so observers notified below see any state that
            // reaction updated.
            OnPropertyChanged(name);

            // With no subscribers the event is null, and invoking it would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// "Attention deriving classes! I'm a virtual without a definition; to make a point! A property has changed!"
        /// </summary>
        /// <remarks>
        /// Deriving classes can override this to handle property changes internally or otherwise alter trigger behavior.
        /// </remarks>
        protected virtual void OnPropertyChanged(string name)
        {
            
        }
    }
}
