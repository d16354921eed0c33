// Stand-in for Xamarin.Forms.GoogleMaps.Map: keeps its pins and region and shows them as a line of text; the device drags its pins.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DeviceStandIn;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : ContentView
    {
        // The maps made so far, newest last: the device's drag-pin acts on the newest one still on a page of the app.
        static readonly List<WeakReference<Map>> maps = new List<WeakReference<Map>>();

        readonly ObservableCollection<Pin> pins = new ObservableCollection<Pin>();
        readonly List<Pin> shownPins = new List<Pin>();
        readonly Label text = new Label();

        static Map()
        {
            // "drag-pin LAT,LONG": the user drags the map's pin to that place.
            Screen.Commands["drag-pin"] = DragPin;
        }

        public Map()
        {
            pins.CollectionChanged += (sender, e) => Show();
            Content = text;
            lock (maps)
            {
                maps.RemoveAll(map => !map.TryGetTarget(out _));
                maps.Add(new WeakReference<Map>(this));
            }
            Show();
        }

        public IList<Pin> Pins => pins;

        /// <summary>The region the map shows (the last MoveToRegion), null before the first.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public event EventHandler<PinDragEventArgs> PinDragEnd;

        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            VisibleRegion = mapSpan;
            Show();
        }

        /// <summary>The user has dragged the pin to the position and let go: the pin moves there and PinDragEnd is raised.</summary>
        public void SendPinDragEnd(Pin pin, Position position)
        {
            pin.Position = position;
            PinDragEnd?.Invoke(this, new PinDragEventArgs(pin));
        }

        static void DragPin(string rest)
        {
            var parts = (rest ?? "").Split(',');
            if (parts.Length != 2 || !TryParse(parts[0], out var latitude) || !TryParse(parts[1], out var longitude))
            {
                Screen.Note("drag-pin: LAT,LONG expected");
                return;
            }
            var map = ShownMap();
            var pin = map?.Pins.FirstOrDefault(p => p.IsDraggable);
            if (pin == null)
            {
                Screen.Note("drag-pin: no draggable pin on the screen");
                return;
            }
            map.SendPinDragEnd(pin, new Position(latitude, longitude));
        }

        static bool TryParse(string value, out double number) =>
            double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);

        // The newest map whose page is still in the app (a closed page is no longer parented).
        static Map ShownMap()
        {
            lock (maps)
            {
                for (var i = maps.Count - 1; i >= 0; i--)
                {
                    if (!maps[i].TryGetTarget(out var map))
                        continue;
                    Element element = map;
                    while (element.Parent != null)
                        element = element.Parent;
                    if (element is Application)
                        return map;
                }
            }
            return null;
        }

        void PinChanged(object sender, PropertyChangedEventArgs e) => Show();

        // The text the map shows: its region, then each pin with its label and place.
        void Show()
        {
            foreach (var pin in shownPins)
                pin.PropertyChanged -= PinChanged;
            shownPins.Clear();
            shownPins.AddRange(pins);
            foreach (var pin in shownPins)
                pin.PropertyChanged += PinChanged;

            var line = "map";
            if (VisibleRegion != null)
                line += " around " + Format(VisibleRegion.Center) +
                        string.Format(CultureInfo.InvariantCulture, " ({0:0.#} m)", VisibleRegion.Radius.Meters);
            line += ": " + (pins.Count == 0 ? "no pins" : string.Join("; ", pins.Select(pin => pin.Label + " " + Format(pin.Position))));
            text.Text = line;
        }

        static string Format(Position position) =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.00000}, {1:0.00000})", position.Latitude, position.Longitude);
    }
}
