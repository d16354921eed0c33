/*
 * Notification setting row whose toggle raises PropertyChanged, so bound views update; Title
 * raises no notification.
 */
namespace TurnUp.Models.TestModel
{
    public class NotificationListModel : System.ComponentModel.INotifyPropertyChanged
    {
        public string Title { get; set; }

        private bool isToggle;
        public bool IsToggle
        {
            get
            {
                return isToggle;
            }
            set
            {
                isToggle = value;
                // Raises the event on every set, even when the new value equals the old one.
                NotifyPropertyChanged("IsToggle");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name when the caller omits it, while the IsToggle setter
        /// passes the name explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
