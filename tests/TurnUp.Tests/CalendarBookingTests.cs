/*
 * Drives the app through a Phone harness that takes text commands and returns the rendered screen
 * as text, covering booking through one health company's in-app calendar and through another's web
 * booking page. The helpers sign up, walk Health, then the company, then the treatment tile, and
 * check the page header. Each test then checks both the screen and the server's stored
 * reservations, filtered to the signed-up customer. Server data is changed under a lock on
 * phone.Data.Gate before the app's next command.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ServerStandIn;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>Issue 9 steps 3 and 4: the Progenda calendar (Kinepraktijk Zuid) and the Calendly web page (Mindful Coaching Gent).</summary>
    public class CalendarBookingTests
    {
        /// <summary>
        /// Computed once when the type is initialized and shared by every helper and test, so the
        /// dates they expect agree.
        /// </summary>
        static readonly DateTime Tomorrow = DateTime.Today.AddDays(1);

        /// <summary>Signs up and opens a treatment tile of a Health company on its booking page.</summary>
        static string Open(Phone phone, string company, string tile, string page)
        {
            phone.SignUp();
            phone.Tap("(tap) Health");
            phone.Tap(company);
            var screen = phone.Tap("(tap) " + tile);
            // Fails the test at once if the tile led to another page, before any caller reads the
            // screen.
            Assert.Contains("== " + page, screen);
            return screen;
        }

        /// <summary>Signs up and opens Kinepraktijk Zuid's physiotherapy calendar on tomorrow's free times.</summary>
        static string OpenProgendaDay(Phone phone)
        {
            var screen = Open(phone, "Kinepraktijk Zuid", "Physiotherapy", "CalendarPage");
            // When tomorrow falls in the next month (today being a month's last day), the > arrow
            // is tapped before the day is looked for.
            if (Tomorrow.Month != DateTime.Today.Month)
                screen = phone.Tap("(tap) >");
            // The day's tap text is located with Phone.After from the Open Slots heading, and the
            // returned screen lists that day's free times.
            return phone.Do("tap " + Phone.After(screen, "Open Slots", "(tap) " + Tomorrow.Day));
        }

        /// <summary>Signs up and opens Mindful Coaching Gent's intro call page; returns the page's address.</summary>
        static string OpenCalendly(Phone phone)
        {
            var screen = Open(phone, "Mindful Coaching Gent", "Intro call", "CalendlySlotsPage");
            // Takes the first run of non-space characters after the (web) marker; with no match
            // Groups[1].Value is an empty string.
            return Regex.Match(screen, @"\(web\) (\S+)").Groups[1].Value;
        }

        /// <summary>
        /// For tomorrow at 10:00 the start reads as the date, a literal T, then 10:00; the @ of the
        /// address is sent as %40 and the stored reservation holds it decoded.
        /// </summary>
        static string Invitee(string page, DateTime start) => page + "/invitees/new?start=" + start.ToString("yyyy-MM-dd'T'HH:mm") + "&email=jan%40example.com";

        static Reservation[] Mine(Phone phone)
        {
            // Counts only the signed-up customer's reservations, so seeded ones of other customers
            // are ignored.
            return phone.Reservations().Where(r => r.CustomerId == phone.Customer().Id).ToArray();
        }

        [Fact]
        public void ProgendaDayTimeBookedReachesTheAgendaTab()
        {
            using var phone = new Phone();
            var screen = OpenProgendaDay(phone);
            Assert.Contains(Tomorrow.ToString("dd/MM/yyyy"), screen);
            screen = phone.Do("tap " + Phone.After(screen, Tomorrow.ToString("dd/MM/yyyy"), "10:00", "Reserve"));
            Assert.Contains("alert: Processing Updated", screen);
            screen = phone.Do("answer Ok");
            Assert.Contains("== MainTabPage", screen);
            Assert.Contains("Reservations", screen);
            Assert.Contains(Tomorrow.ToString("dd/MM/yyyy") + " | Kinepraktijk Zuid | Physiotherapy | Pieter | 10:00", screen);
            var r = Assert.Single(Mine(phone));
            Assert.Equal((4, Tomorrow.AddHours(10)), (r.PartnerId, r.Start));
        }

        [Fact]
        public void ProgendaCalendarBlacksOutADayWithoutFreeTimes()
        {
            using var phone = new Phone();
            var day = DateTime.Today.AddDays(2);
            // Blocks the company's first employee from midnight of the day to 23:59:59, the whole
            // day.
            lock (phone.Data.Gate)
                phone.Data.Holidays.Add(new Holiday { Id = "hol-test", Employee = phone.Data.Companies.First(c => c.Name == "Kinepraktijk Zuid").Employees[0], StartAt = day, ExpireAt = day.AddDays(1).AddSeconds(-1) });
            var screen = Open(phone, "Kinepraktijk Zuid", "Physiotherapy", "CalendarPage");
            if (day.Month != DateTime.Today.Month)
                screen = phone.Tap("(tap) >");
            // Multiline lets $ match at each screen line's end: a day with no free times ends as ]
            // (N) without a tap, while the next day keeps its (tap) entry.
            Assert.Matches(new Regex(@"\] \(" + day.Day + @"\)$", RegexOptions.Multiline), screen);
            Assert.Contains("(tap) " + day.AddDays(1).Day, screen);
        }

        [Fact]
        public void ProgendaTimeTakenMeanwhileIsRefusedOnThePage()
        {
            using var phone = new Phone();
            var screen = OpenProgendaDay(phone);
            // The clashing 10:00 to 10:30 booking is added after the free times are shown, so
            // 10:00 is still on screen when tapped and the refusal comes from the server.
            lock (phone.Data.Gate)
            {
                var pieter = phone.Data.Company(5).Employees[0];
                phone.Data.Reservations.Add(new Reservation { Id = "other", SyncId = "pg-other", PartnerId = 4, Employee = pieter, Start = Tomorrow.AddHours(10), End = Tomorrow.AddHours(10.5) });
            }
            screen = phone.Do("tap " + Phone.After(screen, Tomorrow.ToString("dd/MM/yyyy"), "10:00", "Reserve"));
            Assert.Contains("some one else was 1 second faster", screen);
            screen = phone.Do("answer Ok");
            Assert.Contains("== CalendarPage", screen);
            Assert.Empty(Mine(phone));
        }

        [Fact]
        public void ProgendaCalendarOpenedOfflineSaysSo()
        {
            using var phone = new Phone();
            phone.SignUp();
            phone.Tap("(tap) Health");
            phone.Tap("Kinepraktijk Zuid");
            // Offline after the company page opens but before the tile, so only the calendar's own
            // load fails.
            phone.GoOffline();
            var screen = phone.Tap("(tap) Physiotherapy");
            Assert.Contains("alert: ", screen);
            screen = phone.Do("answer Ok");
            Assert.Contains("== CalendarPage", screen);
            Assert.DoesNotContain("(busy)", screen);
        }

        [Fact]
        public void CalendlyInviteePageInsertsTheReservationAndOpensTheAgendaTab()
        {
            using var phone = new Phone();
            var page = OpenCalendly(phone);
            // The invitee address is typed into the page; the wait command lets the app react
            // before the screen is read.
            phone.Do("type 1 " + Invitee(page, Tomorrow.AddHours(10)));
            var screen = phone.Do("wait 2");
            Assert.Contains("alert: Success!", screen);
            Assert.Contains(Tomorrow.ToString("dd/MM/yyyy") + " | Mindful Coaching Gent | Intro call | Eva | 10:00", screen);
            var r = Assert.Single(Mine(phone));
            Assert.Equal((1, "jan@example.com", 4), (r.PartnerId, r.Email, r.Employee.Company.Id));
        }

        [Fact]
        public void CalendlyTimeTakenByAnotherInviteeInsertsNothing()
        {
            using var phone = new Phone();
            var page = OpenCalendly(phone);
            // Books the same 10:00 of the company's first event type for someone else, so the
            // invitee address names a taken time.
            lock (phone.Data.Gate)
                phone.Data.ScheduleCalendly(phone.Data.Company(4).EventTypes[0], Tomorrow.AddHours(10), "someone@example.com");
            phone.Do("type 1 " + Invitee(page, Tomorrow.AddHours(10)));
            var screen = phone.Do("wait 2");
            Assert.Contains("-- alert: Alert", screen);
            // Answering the alert must not crash the app, and nothing is stored for the customer.
            Assert.DoesNotContain("crash:", phone.Do("answer Ok"));
            Assert.Empty(Mine(phone));
        }
    }
}
