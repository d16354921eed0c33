/*
 * Checks what the app does outside its regular pages: the version check against the server, pushed
 * notifications, and the screen shown when the first navigation throws. SetServerVersion changes
 * the store's AppVersion under its Gate lock, so the next start or resume compares against it.
 * Resume, pushes and opening a notification are driven by device commands. The resume test also
 * waits, because that check runs without being awaited.
 */
using System;
using System.Linq;
using ServerStandIn;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>Issue 12: the update prompt, push notifications and the start error screen.</summary>
    public class SystemTests
    {
        static void SetServerVersion(Phone phone, string version)
        {
            // The lock is taken because the server's threads read the same store.
            lock (phone.Data.Gate) phone.Data.AppVersion = version;
        }

        [Fact]
        public void ANewerServerVersionShowsTheUpdatePromptAtStart()
        {
            using var phone = new Phone();
            SetServerVersion(phone, "1.1");
            var screen = phone.Start();
            Assert.Contains("== UpdatePopUp", screen);
            // The Update button opens the store listing url, and back returns to the prompt
            // instead of dismissing it.
            Assert.Contains("url: https://play.google.com/store/apps/details?id=be.turnup.consumer", phone.Tap("(button) Update Nu"));
            Assert.Contains("== UpdatePopUp", phone.Do("back"));
        }

        [Fact]
        public void OnResumeAnOlderServerVersionIsLinkedAndANewerOneShowsTheUpdatePrompt()
        {
            using var phone = new Phone();
            phone.SignUp();
            // Sign-up sends the app's own version, 1.0, to the server.
            Assert.Equal("1.0", phone.Customer().AppVersion);

            // OnResume starts the check without awaiting it, so the device is given time for it.
            SetServerVersion(phone, "0.9");
            phone.Do("resume");
            var screen = phone.Do("wait 2");
            Assert.DoesNotContain("== UpdatePopUp", screen);
            // An older server version shows no prompt, and the customer's stored version becomes
            // the server's 0.9.
            Assert.Equal("0.9", phone.Customer().AppVersion);

            SetServerVersion(phone, "2.0");
            phone.Do("resume");
            // A newer server version brings up the prompt after resume.
            Assert.Contains("== UpdatePopUp", phone.Do("wait 2"));
        }

        [Fact]
        public void APushShowsANotificationThatOpensItsPage()
        {
            using var phone = new Phone();
            phone.SignUp();
            // The token the device announced was kept and the sign-up flow sent it.
            var token = Xamarin.Essentials.SecureStorage.GetAsync("FCM_Token").Result;
            Assert.False(string.IsNullOrEmpty(token));
            Assert.Equal(token, phone.Customer().FcmToken);

            // A push is shown as a notification, and opening it goes to the page its payload
            // names.
            Assert.Contains("notification: New slot - At Kapsalon Veldstraat", phone.Do("push title=New slot;body=At Kapsalon Veldstraat;companyId=1;categoryId=2"));
            var screen = phone.Do("open-notification");
            Assert.Contains("== CompanyDetailPage", screen);
            Assert.Contains("Kapsalon Veldstraat", screen);

            // The same payload keys with other ids open the last-minutes page instead.
            phone.Do("push title=Last minute;body=Take it;companyId=6;categoryId=3");
            screen = phone.Do("open-notification");
            Assert.Contains("== LastMinutesPage", screen);
            Assert.Contains("Last Minute Barbers", screen);

            // A push with no ids opens the main tabs.
            phone.Do("push title=Hello;body=News");
            screen = phone.Do("open-notification");
            Assert.Contains("== MainTabPage", screen);
            Assert.Contains("Reservations", screen);
        }

        [Fact]
        public void ALastMinuteSlotPushReloadsTheDashboard()
        {
            using var phone = new Phone();
            // The new company is absent before it is added.
            Assert.DoesNotContain("Pop-up Nails", phone.SignUp());
            lock (phone.Data.Gate)
            {
                // The company, its one employee and a slot starting in an hour are added under one
                // lock, so the server never sees them half-built.
                var company = new Company
                {
                    Id = 99, Name = "Pop-up Nails", CategoryId = phone.Data.Companies[0].CategoryId,
                    Address = new Address { Street = "Korenmarkt", Number = 1, Zipcode = "9000", City = "Gent", Lat = 51.0547, Long = 3.7206 }
                };
                var employee = new Employee { UserId = 990, CompanyEmployeeId = 990, CompanyUserId = Guid.NewGuid().ToString(), Name = "Lien", LastName = "Claes", Company = company };
                company.Employees.Add(employee);
                phone.Data.Companies.Add(company);
                phone.Data.LastMinutes.Add(new LastMinute { Id = 990, Employee = employee, StartsAt = DateTime.Now.AddHours(1), Duration = 30 });
            }
            // The dashboard's last-minute list holds the customer's favourites.
            phone.Favourite(99);
            // A push without the last-minute key leaves the dashboard unchanged.
            Assert.DoesNotContain("Pop-up Nails", phone.Do("push title=News;body=Nothing new"));
            // The last-minute key makes the dashboard reload, and the favourite's new slot
            // appears.
            var screen = phone.Do("push title=Last minute;body=A slot opened;Notification_Key=open_last_minute_slot_created_customer");
            Assert.Contains("Pop-up Nails", screen);
        }

        [Fact]
        public void AFailingFirstNavigationShowsTheErrorPage()
        {
            using var phone = new Phone();
            phone.SignUp();
            // The backend's address is set without its scheme: the main tabs' services cannot be built.
            Environment.SetEnvironmentVariable("TURNUP_API_BASE", TurnUpServer.BaseUrl(phone.Server).Replace("http://", ""));
            // The restart fails while building the services, so the exception's name is shown in
            // place of the main tabs.
            var screen = phone.Start();
            Assert.Contains("UriFormatException", screen);
            Assert.DoesNotContain("== MainTabPage", screen);
        }
    }
}
