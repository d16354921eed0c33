/*
 * Base for view models that raise change notifications, holding a localized resource set and a
 * busy flag; derived classes call NotifyPropertyChanged from their setters so bindings refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using TurnUp.Helpers;
using TurnUp.Local;
using Xamarin.Forms.Internals;

namespace TurnUp.ViewModels
{
    /// <summary>
    /// =========================
    /// Request Send DataContract
    /// =========================
    /// </summary>
    /// 
    [Preserve(AllMembers = true)]
    [DataContract]
    public class BaseViewModel : INotifyPropertyChanged
    {
        private LocalResources _resources;

        /// <summary>
        /// =================
        /// Language Instance
        /// =================
        /// </summary>
        public LocalResources Resources
        {
            get => _resources;
            // Private setter, so the resources are set once per view model in the constructor;
            // instances built before a language change keep the old language.
            private set
            {
                _resources = value;
                NotifyPropertyChanged();
            }
        }

        private bool isBusy;
        /// <summary>
        /// ==============
        /// Is Busy
        /// ==============
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                // Setting the same value returns early and fires no PropertyChanged, unlike the
                // subclass setters below, which notify on every assignment.
                if (isBusy == value)
                    return;

                isBusy = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// ==========================
        /// Property Changed Interface
        /// ==========================
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public BaseViewModel()
        {
            // Reads App.CurrentLanguage at construction time and uses the Local type as the source
            // of the lookup.
            Resources = new LocalResources(typeof(Local.Local), App.CurrentLanguage);
        }

        /// <summary>
        /// ==========================
        /// Property Changed Interface
        /// ==========================
        /// </summary>
        /// <param name="propertyName"></param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills propertyName with the calling property's name, e.g. "IsBusy";
            // the null-conditional skips raising when nothing has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
