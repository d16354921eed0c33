// Stand-in for Xamarin.Forms.GoogleMaps Pin, PinType and PinDragEventArgs: a marker on the map.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    /// <summary>
    /// Setters here raise PropertyChanged even when the value is unchanged; the library's bindable
    /// properties skip that.
    /// </summary>
    public enum PinType
    {
        Place
    }

    /// <summary>A marker; the map showing it follows its changes.</summary>
    public class Pin : BindableObject
    {
        PinType type;
        string label;
        string address;
        Position position;
        bool isDraggable;

        public PinType Type { get => type; set => Set(ref type, value); }

        public string Label { get => label; set => Set(ref label, value); }

        public string Address { get => address; set => Set(ref address, value); }

        public Position Position { get => position; set => Set(ref position, value); }

        public bool IsDraggable { get => isDraggable; set => Set(ref isDraggable, value); }

        void Set<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            field = value;
            OnPropertyChanged(name);
        }
    }

    public class PinDragEventArgs : EventArgs
    {
        public PinDragEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
    }
}
