// Stand-in for the platform's renderer registry: [ExportRenderer] classes created for the elements that are shown.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DeviceStandIn
{
    /// <summary>A renderer that takes the device's input for its element itself (a date picker's dialog, ...).</summary>
    public interface IRendererInput
    {
        /// <summary>Handles "pick", "type" or "tap" with its value; false leaves it to the device.</summary>
        bool Input(string command, string value);
    }

    static class Renderers
    {
        static readonly Dictionary<Type, Type> exported = new Dictionary<Type, Type>();
        static ConditionalWeakTable<Element, object> made = new ConditionalWeakTable<Element, object>();

        /// <summary>Reads every ExportRendererAttribute (a HandlerAttribute) of the loaded assemblies.</summary>
        public static void Scan()
        {
            exported.Clear();
            made = new ConditionalWeakTable<Element, object>();
            var target = typeof(HandlerAttribute).GetProperty("TargetType", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            var handler = typeof(HandlerAttribute).GetProperty("HandlerType", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic) continue;
                object[] attributes;
                try { attributes = assembly.GetCustomAttributes(typeof(HandlerAttribute), false); }
                catch (Exception) { continue; }
                foreach (HandlerAttribute attribute in attributes)
                {
                    if (attribute.GetType().Name != "ExportRendererAttribute") continue;
                    // Forms names the element type "handler" and the renderer "target".
                    var one = (Type)handler.GetValue(attribute);
                    var other = (Type)target.GetValue(attribute);
                    if (typeof(Element).IsAssignableFrom(one)) exported[one] = other;
                    else exported[other] = one;
                }
            }
        }

        /// <summary>Creates the element's renderer the first time it is shown, through the platform's factory.</summary>
        public static void Ensure(Element element)
        {
            if (Screen.RendererFactory == null || made.TryGetValue(element, out _)) return;
            for (var type = element.GetType(); type != null && type != typeof(Element); type = type.BaseType)
            {
                if (!exported.TryGetValue(type, out var rendererType)) continue;
                made.Add(element, null);
                var renderer = Screen.RendererFactory(element, rendererType);
                made.Remove(element);
                made.Add(element, renderer);
                return;
            }
        }

        public static object Of(Element element) => made.TryGetValue(element, out var renderer) ? renderer : null;
    }
}
