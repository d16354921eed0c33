/*
 * Tests the agenda tab by driving a signed-up Phone through its text screens: the user taps, picks
 * and answers, and each test reads the screen text that results. Helpers seed reservations
 * straight into phone.Data, each under the Gate lock, and tie them to the signed-up customer
 * through Me. Cancelled re-reads a reservation's flag under the same lock after the app has acted
 * on it.
 */
using System;
using System.Linq;
using ServerStandIn;
using Xunit;

namespace TurnUp.Tests
{
    /// <summary>Issue 10: the agenda tab (SchedulerView) lists the customer's reservations, filters them by date, cancels them and opens their company.</summary>
    public class AgendaTests
    {
        /// <summary>
        /// The agenda shows dates as dd/MM/yyyy, so Day(1) is tomorrow's date in the form the rows
        /// use.
        /// </summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("dd/MM/yyyy");

        /// <summary>
        /// The signed-up customer is the last one in Customers, so this must be read before a test
        /// adds another customer, as CancelTakesThePathOfTheReservationsPartner does by seeding its
        /// three bookings first.
        /// </summary>
        static int Me(Phone phone) => phone.Data.Customers.Last().Id;

        /// <summary>An own booking of the Beauty Atelier's facial (Lotte), days from today at 10:00.</summary>
        static Reservation Own(Phone phone, int days)
        {
            var date = DateTime.Today.AddDays(days);
            // Book's tuple carries the new reservation as Item1; the hours 10 and 10.75 give a
            // slot from 10:00 to 10:45.
            lock (phone.Data.Gate)
                return phone.Data.Book(Me(phone), "ut-3-21", date, date.AddHours(10), date.AddHours(10.75)).Item1;
        }

        static Reservation Calendly(Phone phone, int days)
        {
            lock (phone.Data.Gate)
            {
                // The Calendly event is scheduled for a separate email and then handed to the
                // signed-up customer, so it is listed in their agenda.
                var r = phone.Data.ScheduleCalendly(phone.Data.Company(4).EventTypes[0], DateTime.Today.AddDays(days).AddHours(10), "jan@example.com").Item1;
                r.CustomerId = Me(phone);
                return r;
            }
        }

        static Reservation Progenda(Phone phone, int days)
        {
            var start = DateTime.Today.AddDays(days).AddHours(10);
            lock (phone.Data.Gate)
            {
                // Added to Reservations directly, with a sync id, rather than through a booking
                // call; it runs 30 minutes from 10:00.
                var r = new Reservation { Id = "pg", SyncId = "pg-sync", PartnerId = 4, CustomerId = Me(phone), Employee = phone.Data.Company(5).Employees[0], TreatmentId = "101", TreatmentTitle = "Physiotherapy", Start = start, End = start.AddMinutes(30) };
                phone.Data.Reservations.Add(r);
                return r;
            }
        }

        /// <summary>
        /// The app changes the flag when it handles the cancel, so the flag is read under Gate.
        /// </summary>
        static bool Cancelled(Phone phone, Reservation r) { lock (phone.Data.Gate) return r.Cancelled; }

        [Fact]
        public void TheListShowsEveryReservationFromTheDateChosenInTheDrawer()
        {
            using var phone = new Phone();
            phone.SignUp();
            // One booking a day for the next twelve days, each at 10:00.
            for (int days = 1; days <= 12; days++)
                Own(phone, days);
            var screen = phone.Tap("Calender");
            for (int days = 1; days <= 12; days++)
                Assert.Contains(Day(days) + " | Beauty Atelier Kouter | Facial | Lotte | 10:00", screen);
            phone.Tap("filter.png");
            phone.Pick("(date)", DateTime.Today.AddDays(6).ToString("yyyy-MM-dd"));
            screen = phone.Tap("Get Reservations");
            // Picking the sixth day keeps that day and every later one: day 5 drops out, while
            // days 6 and 12 stay.
            Assert.DoesNotContain(Day(5), screen);
            Assert.Contains(Day(6) + " | Beauty Atelier Kouter", screen);
            Assert.Contains(Day(12) + " | Beauty Atelier Kouter", screen);
            // A date after every reservation: none is listed any more.
            phone.Tap("filter.png");
            phone.Pick("(date)", DateTime.Today.AddDays(13).ToString("yyyy-MM-dd"));
            Assert.DoesNotContain("Beauty Atelier Kouter", phone.Tap("Get Reservations"));
        }

        [Fact]
        public void CancelTakesThePathOfTheReservationsPartner()
        {
            using var phone = new Phone();
            phone.SignUp();
            var own = Own(phone, 1);
            var calendly = Calendly(phone, 2);
            var progenda = Progenda(phone, 3);
            // A second customer with a token of its own who follows category 2, so the push about
            // the freed slot can be told apart from anything sent to the signed-up customer.
            lock (phone.Data.Gate)
                phone.Data.Customers.Add(new Customer { Id = 99, FcmToken = "other-phone", Notify = { [2] = true } });
            var screen = phone.Tap("Calender");

            // Own booking: the standard cancel, then the freed slot is announced to the customers who follow its category.
            screen = phone.Do("tap " + Phone.After(screen, "Beauty Atelier Kouter", "(tap) Cancel Reservation"));
            Assert.True(Cancelled(phone, own));
            Assert.Contains(Day(1) + " | Beauty Atelier Kouter | Facial | Lotte | 10:00 | Cancelled", screen);
            lock (phone.Data.Gate)
            {
                // The freed slot no longer blocks the employee, and a push reached other-phone
                // naming company 2.
                Assert.False(phone.Data.Busy(own.Employee, own.Start, own.End));
                Assert.Contains(phone.Data.Pushes, p => p.Contains("other-phone") && p.Contains("companyId=2"));
            }

            // Calendly: a reason is asked; without one the event stands, with one it is cancelled.
            screen = phone.Do("tap " + Phone.After(screen, "Mindful Coaching Gent", "(tap) Cancel Reservation"));
            Assert.Contains("-- prompt: Cancellation reason", screen);
            screen = phone.Do("answer Cancel");
            Assert.False(Cancelled(phone, calendly));
            // The row is looked up again on the new screen, because tap numbers change after each
            // action.
            screen = phone.Do("tap " + Phone.After(screen, "Mindful Coaching Gent", "(tap) Cancel Reservation"));
            screen = phone.Do("answer I am ill");
            Assert.True(Cancelled(phone, calendly));
            Assert.Contains("Mindful Coaching Gent | Intro call | Eva | 10:00 | Cancelled", screen);

            // Progenda: its own cancel call with the sync id.
            screen = phone.Do("tap " + Phone.After(screen, "Kinepraktijk Zuid", "(tap) Cancel Reservation"));
            Assert.True(Cancelled(phone, progenda));
            Assert.Contains("Kinepraktijk Zuid | Physiotherapy | Pieter | 10:00 | Cancelled", screen);
        }

        [Fact]
        public void ALastMinuteReservationOffersNoCancel()
        {
            using var phone = new Phone();
            phone.SignUp();
            lock (phone.Data.Gate)
                phone.Data.TakeLastMinute(phone.Data.LastMinutes.Last().Id, Me(phone));
            var screen = phone.Tap("Calender");
            Assert.Contains("Last Minute Barbers | Last minute", screen);
            // No Cancel button appears anywhere on the agenda for a last-minute reservation.
            Assert.DoesNotContain("Cancel", screen);
        }

        [Fact]
        public void TappingAReservationOpensItsCompany()
        {
            using var phone = new Phone();
            phone.SignUp();
            Own(phone, 1);
            phone.Tap("Calender");
            // Tapping the row's company name opens CompanyDetailPage, which lists the Facial among
            // its treatments.
            var screen = phone.Tap("(tap) Beauty Atelier Kouter");
            Assert.Contains("== CompanyDetailPage", screen);
            Assert.Contains("Beauty Atelier Kouter", screen);
            Assert.Contains("(tap) * | Facial", screen);
        }
    }
}
