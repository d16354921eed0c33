/*
 * Tests the booking flows by driving a Phone through its text screens. Helpers sign up and walk to
 * a slots page of each kind, while TapAfter and FirstOpenSlot read tap numbers and slot rows out
 * of the screen text. Some tests seed competing bookings into phone.Data under Gate before the
 * user taps. A booking ends either in the "Processing Updated" alert and the agenda, or in the
 * SlotTaken message and a reload of the page.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ServerStandIn;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>Issue 9: the variable-slot, group, last-minute and dashboard treatment-popup bookings, and their conflicts.</summary>
    public class BookingTests
    {
        /// <summary>
        /// The app's own wording for a slot that was taken before the user's tap; the tests look
        /// for it on refused bookings.
        /// </summary>
        const string SlotTaken = "some one else was 1 second faster";

        /// <summary>Taps the first item reading exactly <paramref name="item"/> below the text <paramref name="after"/>.</summary>
        static string TapAfter(Phone phone, string screen, string after, string item)
        {
            // Only the text below the first occurrence of after is searched; if after is missing,
            // IndexOf gives -1 and Substring throws.
            var rest = screen.Substring(screen.IndexOf(after, StringComparison.Ordinal));
            // The item must end its line, so "(tap) 1" does not match "(tap) 12"; with no match
            // the group is empty and a bare "tap " is sent.
            return phone.Do("tap " + Regex.Match(rest, @"\[(\d+)\] " + Regex.Escape(item) + @"\r?$", RegexOptions.Multiline).Groups[1].Value);
        }

        /// <summary>Kapsalon Veldstraat's haircut calendar with the next working day (not a Sunday) chosen: its open slots.</summary>
        static (string Screen, DateTime Day) VariableSlotsOfNextWorkingDay(Phone phone)
        {
            phone.SignUp();
            phone.Tap("(tap) Hairdresser");
            phone.Tap("(tap) To Company");
            var screen = phone.Tap("(tap) * | Haircut");
            Assert.Contains("== VariableSlotsPage", screen);
            // Tomorrow, or the day after when tomorrow is a Sunday: run on a Saturday, this gives
            // Monday.
            var day = DateTime.Today.AddDays(DateTime.Today.AddDays(1).DayOfWeek == DayOfWeek.Sunday ? 2 : 1);
            // The calendar opens on the current month, so a day in the next month (today the 31st,
            // day the 1st) needs the > button first.
            if (day.Month != DateTime.Today.Month)
                screen = TapAfter(phone, screen, "Open Slots", "(tap) >");
            return (TapAfter(phone, screen, "Open Slots", "(tap) " + day.Day), day);
        }

        /// <summary>The first open slot listed under the chosen day: its employee and start.</summary>
        static (string Employee, TimeSpan Start) FirstOpenSlot(string screen, DateTime day)
        {
            // A slot reads as three lines under the day's header: the employee's name, then its
            // start as HH:mm, then its Reserve button. \w+ matches a one-word name only, and the
            // first group after the date is the one returned.
            var m = Regex.Match(screen.Substring(screen.IndexOf(day.ToString("dd/MM/yyyy"), StringComparison.Ordinal)), @"\] (\w+)\r?\n\[\d+\] (\d\d:\d\d)\r?\n\[\d+\] \(tap\) Reserve");
            // With no match the groups are empty, and TimeSpan.Parse throws on the empty text.
            return (m.Groups[1].Value, TimeSpan.Parse(m.Groups[2].Value));
        }

        /// <summary>
        /// Signs up and opens the Sport company's Pilates duo, whose page lists group sessions.
        /// </summary>
        static string GroupSlots(Phone phone)
        {
            phone.SignUp();
            phone.Tap("(tap) Sport");
            phone.Tap("(tap) To Company");
            return phone.Tap("(tap) Pilates duo");
        }

        /// <summary>
        /// Signs up and opens the last-minute company's page.
        /// </summary>
        static string LastMinutes(Phone phone)
        {
            phone.SignUp();
            phone.Tap("(tap) Last minute");
            return phone.Tap("(tap) To Company");
        }

        [Fact]
        public void VariableSlotIsBookedAndShownInTheAgenda()
        {
            using var phone = new Phone();
            var (screen, day) = VariableSlotsOfNextWorkingDay(phone);
            // % binds before -, so this adds 7 - DayOfWeek: from a Monday it adds 6 and lands on
            // the Sunday after day. That Sunday's number must not be offered as a tappable day.
            Assert.DoesNotMatch(@"\[\d+\] \(tap\) " + day.AddDays(7 - (int)day.DayOfWeek % 7).Day + @"\r?\n", screen);
            var (employee, start) = FirstOpenSlot(screen, day);
            // The first Reserve under the day's header books the slot that FirstOpenSlot read.
            screen = TapAfter(phone, screen, day.ToString("dd/MM/yyyy"), "(tap) Reserve");
            Assert.Contains("alert: Processing Updated", screen);
            screen = phone.Do("answer Ok");
            Assert.Contains("Reservations", screen);
            Assert.Contains(day.ToString("dd/MM/yyyy") + " | Kapsalon Veldstraat | Haircut | " + employee + " | " + start.ToString(@"hh\:mm"), screen);
            var r = Assert.Single(phone.Reservations());
            // The stored reservation matches that slot: day plus start, its employee and the
            // treatment.
            Assert.Equal((day + start, employee, "Haircut"), (r.Start, r.Employee.Name, r.TreatmentTitle));
        }

        [Fact]
        public void VariableSlotTakenMeanwhileIsRefusedAndTheDayReloads()
        {
            using var phone = new Phone();
            var (screen, day) = VariableSlotsOfNextWorkingDay(phone);
            var (employee, start) = FirstOpenSlot(screen, day);
            // Before the user taps, the same employee's Haircut is booked over the first open slot
            // for 30 minutes, so the app's request now conflicts.
            lock (phone.Data.Gate)
                phone.Data.Book(App.Customer_ID, phone.Data.Company(1).UserTreatments.First(u => u.Treatment.Title == "Haircut" && u.Employee.Name == employee).Id, day, day + start, day + start.Add(TimeSpan.FromMinutes(30)));
            screen = TapAfter(phone, screen, day.ToString("dd/MM/yyyy"), "(tap) Reserve");
            Assert.Contains(SlotTaken, screen);
            screen = phone.Do("answer Ok");
            Assert.Contains("== VariableSlotsPage", screen);
            // After Ok the day is reloaded without the taken slot, and the refused tap added
            // nothing: only the seeded reservation remains.
            Assert.NotEqual((employee, start), FirstOpenSlot(screen, day));
            Assert.Single(phone.Reservations());
        }

        [Fact]
        public void VariableSlotsPulledReloadTheDayAndKeepItOffline()
        {
            using var phone = new Phone();
            var (screen, day) = VariableSlotsOfNextWorkingDay(phone);
            var (employee, start) = FirstOpenSlot(screen, day);
            // A booking 10 to 20 minutes into the first slot overlaps it, so a reload must drop
            // that slot.
            lock (phone.Data.Gate)
                phone.Data.Book(App.Customer_ID, phone.Data.Company(1).UserTreatments.First(u => u.Treatment.Title == "Haircut" && u.Employee.Name == employee).Id, day, day + start.Add(TimeSpan.FromMinutes(10)), day + start.Add(TimeSpan.FromMinutes(20)));
            screen = phone.Do("pull");
            var first = FirstOpenSlot(screen, day);
            Assert.NotEqual((employee, start), first);
            // Offline, a pull must neither crash nor leave the busy marker, and the slots stay as
            // they were last loaded.
            phone.GoOffline();
            screen = phone.Do("pull");
            Assert.DoesNotContain("crash:", screen);
            Assert.DoesNotContain("(busy)", screen);
            Assert.Equal(first, FirstOpenSlot(screen, day));
        }

        [Fact]
        public void GroupSessionIsBookedAndShownInTheAgenda()
        {
            using var phone = new Phone();
            Assert.Contains("== GroupSlotsPage", GroupSlots(phone));
            // The first Reserve on the page books the first session listed.
            var screen = phone.Tap("(tap) Reserve");
            Assert.Contains("alert: Processing Updated", screen);
            Assert.Contains("Pilates duo", phone.Do("answer Ok"));
            Assert.StartsWith("gs-6-", Assert.Single(phone.Reservations()).UserTreatmentId);
        }

        [Fact]
        public void GroupSessionFilledMeanwhileIsRefusedAndLeavesTheList()
        {
            using var phone = new Phone();
            GroupSlots(phone);
            UserTreatment first;
            lock (phone.Data.Gate)
            {
                // The earliest future Pilates duo session; first is used again after the lock to
                // find its row on the screen.
                first = phone.Data.Company(3).UserTreatments.Where(u => u.Treatment.Title == "Pilates duo" && u.Start > DateTime.Now).OrderBy(u => u.Start).First();
                // After two bookings of the same session the app refuses the user's tap, yet the
                // page still lists the session until that tap.
                phone.Data.Book(App.Customer_ID, first.Id, first.Start.Date, first.Start, first.End);
                phone.Data.Book(App.Customer_ID, first.Id, first.Start.Date, first.Start, first.End);
            }
            var screen = phone.Tap("(tap) Reserve");
            Assert.Contains(SlotTaken, screen);
            screen = phone.Do("answer Ok");
            Assert.Contains("== GroupSlotsPage", screen);
            // The full session's date and time are gone from the reloaded list, and the two seeded
            // bookings are the only reservations.
            Assert.DoesNotContain(first.Start.ToString("dd/MM/yyyy HH:mm"), screen);
            Assert.Equal(2, phone.Reservations().Length);
        }

        [Fact]
        public void LastMinuteIsTakenAndShownInTheAgenda()
        {
            using var phone = new Phone();
            Assert.Contains("== LastMinutesPage", LastMinutes(phone));
            var screen = phone.Tap("(tap) Book Session");
            Assert.Contains("alert: Processing Updated", screen);
            Assert.Contains("Last Minute Barbers | Last minute", phone.Do("answer Ok"));
            // Taking the slot sets its TakenBy to the signed-up customer; the slot is found
            // through the reservation's LastMinuteId.
            lock (phone.Data.Gate)
                Assert.Equal(App.Customer_ID, phone.Data.LastMinutes.Single(l => l.Id == Assert.Single(phone.Reservations()).LastMinuteId).TakenBy);
        }

        [Fact]
        public void LastMinuteTakenTwiceShowsTheAppsMessage()
        {
            using var phone = new Phone();
            LastMinutes(phone);
            // Every last-minute slot is taken by the same customer while the screen still shows
            // the Book Session it loaded earlier. The loop walks a copy of the list, so it holds
            // even if taking a slot changes LastMinutes.
            lock (phone.Data.Gate)
                foreach (var l in phone.Data.LastMinutes.ToList())
                    phone.Data.TakeLastMinute(l.Id, App.Customer_ID);
            int taken = phone.Reservations().Length;
            // The refusal comes as two alerts: the first Ok shows the SlotTaken text, and the
            // second returns to the reloaded page, which offers nothing to book.
            var screen = phone.Tap("(tap) Book Session");
            Assert.Contains("alert: Alert", screen);
            Assert.Contains(SlotTaken, phone.Do("answer Ok"));
            screen = phone.Do("answer Ok");
            Assert.Contains("== LastMinutesPage", screen);
            Assert.DoesNotContain("Book Session", screen);
            // The refused tap added no reservation.
            Assert.Equal(taken, phone.Reservations().Length);
        }

        [Fact]
        public void LastMinutesThatFailToLoadShowTheErrorNotATakenSlot()
        {
            using var phone = new Phone();
            LastMinutes(phone);
            phone.GoOffline();
            // An offline pull fails the load and shows an alert rather than an empty list.
            var screen = phone.Do("pull");
            Assert.Contains("alert: Alert", screen);
            Assert.Contains("== LastMinutesPage", phone.Do("answer Ok"));
            // A last-minute push for company 6 in category 3, opened while still offline, must
            // show the load error, not the message for a slot already taken.
            phone.Do("push title=Last minute;body=Take it;companyId=6;categoryId=3");
            screen = phone.Do("open-notification");
            Assert.Contains("alert: Alert", screen);
            Assert.DoesNotContain("already been taken", screen);
        }

        [Fact]
        public void DashboardLastMinuteIsBookedWithATreatmentFromThePopup()
        {
            using var phone = new Phone();
            phone.SignUp();
            // Favouriting company 6 and pulling puts its last minute on the dashboard, with a More
            // Slots button.
            phone.Favourite(6);
            phone.Do("pull");
            var screen = phone.Tap("(tap) More Slots");
            Assert.Contains("Treatment Labels", screen);
            Assert.Contains("Haircut", screen);
            phone.Tap("(tap) Beard trim");
            // The popup lists the company's treatments, and the one picked before Submit is the
            // one booked.
            screen = phone.Tap("Submit");
            Assert.Contains("alert: Processing Updated", screen);
            Assert.Contains("Last Minute Barbers | Beard trim", phone.Do("answer Ok"));
            var r = Assert.Single(phone.Reservations());
            Assert.Equal(("Beard trim", 6), (r.TreatmentTitle, r.Employee.Company.Id));
            // A nonzero LastMinuteId ties the booking to the last-minute slot.
            Assert.NotEqual(0, r.LastMinuteId);
        }
    }
}
