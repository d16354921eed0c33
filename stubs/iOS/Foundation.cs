// Stand-in for Xamarin.iOS Foundation: the launch options dictionary, errors and the name a class is registered under.
using System;
using System.Collections.Generic;

namespace Foundation
{
    /// <summary>Names a class for the Objective-C runtime (UIApplication.Main finds the app delegate by it).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }

        public string Name { get; }
    }

    /// <summary>A dictionary of keys to values (the launch options).</summary>
    public class NSDictionary : Dictionary<string, object>
    {
    }

    public class NSError : Exception
    {
        public NSError(string message) : base(message) { }
    }
}
