/*
 * One open-slot row for a list whose countdown text changes while it is displayed. The class
 * implements INotifyPropertyChanged itself, and only Timer raises the event. Every other property
 * is a plain auto-property, so changing it after binding does not refresh the view. Start and
 * expiry are TimeSpan values, meaning times without a date, while date holds the calendar day
 * separately.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TurnUp.Models.LocalModels
{
    public class VariableSlotsListData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName when it is omitted. Timer passes nameof explicitly,
        /// which gives the same string.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts as a zero hours:minutes:seconds string until something writes a computed value.
        /// </summary>
        private string timer = "00:00:00";
        public string Timer
        {
            get
            {
                return timer;
            }
            set
            {
                timer = value;
                NotifyPropertyChanged(nameof(Timer));
            }
        }

        public string title { get; set; }
        public DateTime date { get; set; }
        public string name { get; set; }
        public string companyName { get; set; }
        public string companyUserTreatmentId { get; set; }
        public string treatmentId { get; set; }
        public string companyUserId { get; set; }
        public string userName { get; set; }
        public string categoryName { get; set; }
        public string street { get; set; }
        public int number { get; set; }
        public string zipcode { get; set; }
        public string city { get; set; }
        public double lat { get; set; }
        /// <summary>
        /// The @ lets the C# keyword long serve as the property name, so a serializer matching by
        /// name binds it to a "long" key.
        /// </summary>
        public double @long { get; set; }
        public TimeSpan startsAt { get; set; }
        public TimeSpan expiresAt { get; set; }
        public int companyId { get; set; }
        public int slotid { get; set; }
        public int userId { get; set; }
    }
}
