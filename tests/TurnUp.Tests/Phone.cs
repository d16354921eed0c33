using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AndroidStandIn;
using DeviceStandIn;
using Microsoft.AspNetCore.Builder;
using ServerStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TurnUp.Tests
{
    /// <summary>A phone with the app installed on a fresh data folder, talking to its own server on a free loopback port.</summary>
    public sealed class Phone : IDisposable
    {
        public readonly WebApplication Server;
        public readonly Store Data;
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "turnup-test-" + Guid.NewGuid().ToString("N"));

        public Phone()
        {
            Server = TurnUpServer.Build("http://127.0.0.1:0");
            Server.StartAsync().GetAwaiter().GetResult();
            Data = TurnUpServer.Data(Server);
            Environment.SetEnvironmentVariable("TURNUP_API_BASE", TurnUpServer.BaseUrl(Server));
            Environment.SetEnvironmentVariable("TURNUP_PLACES_BASE", TurnUpServer.BaseUrl(Server));
            Environment.SetEnvironmentVariable("TURNUP_DATA", DataFolder);
            Environment.SetEnvironmentVariable("TURNUP_LOCATION", null);
        }

        /// <summary>Launches the app as Android does (again: a restart on the same data) and returns the first screen.</summary>
        public string Start()
        {
            AndroidLauncher.Launch(typeof(TurnUp.Droid.MainActivity).Assembly);
            return Screen.Show();
        }

        /// <summary>Runs a device command; with TURNUP_PHONE_LOG set, the command and the screen go to that file too.</summary>
        public string Do(string command)
        {
            var screen = Screen.Execute(command);
            var log = Environment.GetEnvironmentVariable("TURNUP_PHONE_LOG");
            if (!string.IsNullOrEmpty(log)) File.AppendAllText(log, "> " + command + "\n" + screen);
            return screen;
        }

        /// <summary>Taps the first item on the screen whose line holds the text.</summary>
        public string Tap(string text) => Do("tap " + Screen.NumberOf(text));

        /// <summary>Types into the first entry whose line holds the text (its placeholder).</summary>
        public string Type(string text, string value) => Do("type " + Screen.NumberOf(text) + " " + value);

        /// <summary>The last code the server sent by SMS.</summary>
        public string LastSmsCode()
        {
            lock (Data.Gate) return Data.Sms[Data.Sms.Count - 1].Split(": ")[1];
        }

        /// <summary>Picks VALUE in the first picker or slider whose line holds the text.</summary>
        public string Pick(string text, string value) => Do("pick " + Screen.NumberOf(text) + " " + value);

        /// <summary>Searches the shown page's search entry for the keyword.</summary>
        public string Search(string keyword)
        {
            Type("(entry: Search)", keyword);
            return Tap("(entry: Search)");
        }

        /// <summary>The number of the line holding the last text, found after lines holding the texts before it, in order.</summary>
        public static string After(string screen, params string[] texts)
        {
            int i = 0;
            foreach (var line in screen.Split('\n'))
                if (line.Contains(texts[i]) && ++i == texts.Length)
                    return Regex.Match(line, @"\[(\d+)\]").Groups[1].Value;
            throw new InvalidOperationException("not on the screen: " + string.Join(" / ", texts));
        }

        /// <summary>The one customer signed up on the server.</summary>
        public Customer Customer()
        {
            lock (Data.Gate) return Data.Customers.Single();
        }

        public Reservation[] Reservations()
        {
            lock (Data.Gate) return Data.Reservations.ToArray();
        }

        /// <summary>Makes the company a favourite of the signed-up customer on the server.</summary>
        public void Favourite(int companyId)
        {
            lock (Data.Gate)
                Data.Favourites.Add(new Favourite { Id = Guid.NewGuid(), CustomerId = TurnUp.App.Customer_ID, CompanyId = companyId });
        }

        /// <summary>A first launch through the intro card to the GDPR page.</summary>
        public string ToGdpr()
        {
            Start();
            return Tap("Next!");
        }

        public string ToMobileNumber()
        {
            ToGdpr();
            Tap("I agree to TurnUp processing");
            return Tap("Next!");
        }

        public string ToOtp()
        {
            ToMobileNumber();
            return EnterNumber();
        }

        /// <summary>On the mobile number page: Jan Peeters' number and names, then Next.</summary>
        public string EnterNumber()
        {
            Type("(entry: Mobile no)", "470123456");
            Type("(entry: Firstname)", "Jan");
            Type("(entry: Enter Your Lastname)", "Peeters");
            return Tap("Next!");
        }

        public string ToCompanyPage()
        {
            ToOtp();
            Type("(entry: 1234)", LastSmsCode());
            return Tap("Next!");
        }

        /// <summary>A first launch through the intro, GDPR, mobile number, code and favourites, up to the main tabs.</summary>
        public string SignUp()
        {
            ToCompanyPage();
            return Tap("Next!");
        }

        /// <summary>Stops the server, off the device's main thread (its loop is not pumped meanwhile): the phone is offline.</summary>
        public void GoOffline() => System.Threading.Tasks.Task.Run(() => Server.StopAsync()).GetAwaiter().GetResult();

        public void Dispose()
        {
            // Off the device's main thread: its loop is not pumped any more.
            System.Threading.Tasks.Task.Run(async () => { await Server.StopAsync(); await Server.DisposeAsync(); }).GetAwaiter().GetResult();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
