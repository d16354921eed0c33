// Stand-in for the TurnUp backend (ABP API), Calendly/Progenda integrations and Google Places: the data in memory and its rules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ServerStandIn
{
    public class Category { public int Id; public string Name; public bool State; public string MediumImage, SmallImage; }
    public class Address { public string Street, Zipcode, City; public int Number; public double Lat, Long; }
    public class Hours { public string Id; public int Day; public TimeSpan Start, End; }
    public class Employee { public int UserId, CompanyEmployeeId; public string CompanyUserId, Name, LastName, Email, Phone; public Company Company; public List<Hours> Hours = new(); }
    public class Treatment { public int Id, Duration, Seats; public string Title; public bool Grouped; }
    public class UserTreatment { public string Id; public Treatment Treatment; public Employee Employee; public DateTime Start, End; }
    public class HourException { public string Id; public Employee Employee; public DateTime From, To; public int Day; public bool Close, Partial; public TimeSpan Start, End; }
    public class Holiday { public string Id, Description; public Employee Employee; public DateTime StartAt, ExpireAt; }
    public class EventType { public int Id, Duration; public string Name; public Company Company; }
    public class ProgendaService { public string Id, Name, Color; public int Duration; }
    public class LastMinute { public int Id, Duration, TakenBy; public Employee Employee; public DateTime StartsAt; }
    public class Location { public int Id, Radius; public string Name; public double Lat, Lng; }
    public class Favourite { public Guid Id; public int CustomerId, CompanyId; }
    public class Promotion { public int Id, Position, ButtonText; public string ImageFileName, Link, EventName, ShortDescription, Location; public DateTime StartDate, EndDate; }
    public class Place { public string PlaceId, Main, Secondary; public double Lat, Lng; public string Description => Main + ", " + Secondary; }

    public class Company
    {
        public int Id, Enabled = 1, CategoryId, CalendarId;
        public string Guid, Name, Phone, Email, Website, Vat;
        public bool IsCalendly, IsProgenda;
        public Address Address;
        public List<Employee> Employees = new();
        public List<UserTreatment> UserTreatments = new();
        public List<EventType> EventTypes = new();
        public List<ProgendaService> Services = new();
    }

    /// <summary>A booking from any source: own (partner 0), last-minute, Calendly (partner 1) or Progenda (partner 4).</summary>
    public class Reservation
    {
        public string Id, SyncId, TreatmentId, TreatmentTitle, UserTreatmentId = "", Email;
        public int CustomerId, Duration, PartnerId, LastMinuteId;
        public Employee Employee;
        public DateTime Start, End;
        public bool Cancelled, Deleted, CancelNotify = true;
        public bool Active => !Cancelled && !Deleted;
    }

    public class Customer
    {
        public int Id, LanguageId, CountryId;
        public string Name, Lastname, Phone, Avatar, Otp, FcmToken, AppVersion;
        public bool Verified;
        public Location Location;
        public Dictionary<int, bool> Notify = new();
    }

    /// <summary>One thing a company offers on a calendar: an own treatment, a Calendly event type or a Progenda service.</summary>
    public record Offer(int TreatmentId, string Title, int Duration, Employee Employee);

    public class Store
    {
        public readonly object Gate = new();
        public string AppVersion;
        public List<Category> Categories = new();
        public List<Company> Companies = new();
        public List<HourException> Exceptions = new();
        public List<Holiday> Holidays = new();
        public List<LastMinute> LastMinutes = new();
        public List<Reservation> Reservations = new();
        public List<Customer> Customers = new();
        public List<Favourite> Favourites = new();
        public List<Promotion> Promotions = new();
        public List<Place> Places = new();
        /// <summary>Every SMS the gateway stand-in sent ("SMS to NUMBER: CODE") and every push it would have sent.</summary>
        public List<string> Sms = new(), Pushes = new();
        readonly Random random = new();

        public IEnumerable<Employee> Employees => Companies.SelectMany(c => c.Employees);
        public Company Company(int id) => Companies.FirstOrDefault(c => c.Id == id);
        public Category Category(int id) => Categories.FirstOrDefault(c => c.Id == id);
        public Customer Customer(int id) => Customers.FirstOrDefault(c => c.Id == id);

        #region seed
        public static Store Load(string path)
        {
            var root = JsonNode.Parse(File.ReadAllText(path));
            var s = new Store { AppVersion = Str(root["appVersion"]) ?? "1.0" };
            var today = DateTime.Today;
            foreach (var n in Arr(root["categories"]))
                s.Categories.Add(new Category { Id = Int(n["id"]), Name = n["name"]?.ToJsonString(new System.Text.Json.JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }), State = n["state"]?.GetValue<bool>() ?? true, MediumImage = Str(n["mediumImage"]), SmallImage = Str(n["smallImage"]) });
            int companyEmployeeId = 500, hoursId = 0;
            foreach (var n in Arr(root["companies"]))
            {
                var a = n["address"];
                var c = new Company
                {
                    Id = Int(n["id"]), Name = Str(n["name"]), CategoryId = Int(n["categoryId"]), Phone = Str(n["phone"]), Email = Str(n["email"]),
                    Website = Str(n["website"]), Enabled = n["enabled"] == null ? 1 : Int(n["enabled"]), Vat = "BE0" + (400000000 + Int(n["id"])),
                    IsCalendly = n["isCalendlyCompany"]?.GetValue<bool>() ?? false, IsProgenda = n["isProgendaCompany"]?.GetValue<bool>() ?? false,
                    Address = a == null ? null : new Address { Street = Str(a["street"]), Number = Int(a["number"]), Zipcode = Str(a["zipcode"]), City = Str(a["city"]), Lat = Dbl(a["lat"]), Long = Dbl(a["long"]) }
                };
                c.Guid = new Guid(c.Id, 0, 0, new byte[8]).ToString();
                s.Companies.Add(c);
                foreach (var e in Arr(n["employees"]))
                {
                    var emp = new Employee
                    {
                        UserId = Int(e["id"]), Name = Str(e["name"]), LastName = Str(e["lastName"]), Company = c, CompanyEmployeeId = ++companyEmployeeId,
                        Email = Str(e["email"]) ?? Str(e["name"]).ToLowerInvariant() + "@" + c.Email.Split('@')[1], Phone = Str(e["phone"]) ?? c.Phone
                    };
                    emp.CompanyUserId = $"cu-{c.Id}-{emp.UserId}";
                    foreach (var h in Arr(e["hours"]))
                    {
                        var parts = Str(h).Split(' ');
                        var days = parts[0].Split('-').Select(int.Parse).ToArray();
                        var (from, to) = Span(parts[1]);
                        for (int d = days[0]; d <= days[^1]; d++)
                            emp.Hours.Add(new Hours { Id = "bh-" + ++hoursId, Day = d, Start = from, End = to });
                    }
                    c.Employees.Add(emp);
                }
                Employee User(JsonNode x) => c.Employees.First(e => e.UserId == Int(x));
                foreach (var t in Arr(n["treatments"]))
                {
                    var tr = new Treatment { Id = Int(t["id"]), Title = Str(t["title"]), Duration = Int(t["duration"]), Grouped = t["grouped"]?.GetValue<bool>() ?? false, Seats = t["seats"] == null ? 1 : Int(t["seats"]) };
                    foreach (var emp in Arr(t["users"]).Select(User))
                    {
                        if (!tr.Grouped)
                        {
                            c.UserTreatments.Add(new UserTreatment { Id = $"ut-{tr.Id}-{emp.UserId}", Treatment = tr, Employee = emp });
                            continue;
                        }
                        for (int day = 0; day < Int(t["days"]); day++)
                            foreach (var (from, to) in Arr(t["sessions"]).Select(x => Span(Str(x))))
                            {
                                var date = today.AddDays(day);
                                c.UserTreatments.Add(new UserTreatment { Id = $"gs-{tr.Id}-{emp.UserId}-{date:yyyyMMdd}-{from:hhmm}", Treatment = tr, Employee = emp, Start = date + from, End = date + to });
                            }
                    }
                }
                foreach (var x in Arr(n["exceptions"]))
                {
                    var date = today.AddDays(Int(x["day"]));
                    var ex = new HourException { Id = "bhe-" + (s.Exceptions.Count + 1), Employee = User(x["user"]), From = date, To = date, Day = DayNum(date), Close = x["close"] != null };
                    var span = Str(x["partial"]) ?? Str(x["open"]);
                    if (span != null)
                        (ex.Start, ex.End) = Span(span);
                    ex.Partial = x["partial"] != null;
                    s.Exceptions.Add(ex);
                }
                foreach (var x in Arr(n["holidays"]))
                    s.Holidays.Add(new Holiday { Id = "hol-" + (s.Holidays.Count + 1), Employee = User(x["user"]), Description = Str(x["description"]), StartAt = today.AddDays(Int(x["from"])), ExpireAt = today.AddDays(Int(x["to"]) + 1).AddSeconds(-1) });
                foreach (var x in Arr(n["calendly"]))
                    c.EventTypes.Add(new EventType { Id = Int(x["id"]), Name = Str(x["name"]), Duration = Int(x["duration"]), Company = c });
                if (n["progenda"] is JsonNode p)
                {
                    c.CalendarId = Int(p["calendarId"]);
                    foreach (var x in Arr(p["services"]))
                        c.Services.Add(new ProgendaService { Id = Str(x["id"]), Name = Str(x["name"]), Duration = Int(x["duration"]), Color = Str(x["color"]) });
                }
                if (n["lastMinutes"] is JsonNode lm)
                    s.MakeLastMinutes(c, Int(lm["days"]), Int(lm["perDay"]), Int(lm["every"]), Int(lm["duration"]));
            }
            foreach (var x in Arr(root["promotions"]))
                s.Promotions.Add(new Promotion
                {
                    Id = Int(x["id"]), EventName = Str(x["eventName"]), ShortDescription = Str(x["shortDescription"]), ImageFileName = Str(x["imageFileName"]), Link = Str(x["link"]),
                    Location = Str(x["location"]), ButtonText = Int(x["buttonText"]), Position = Int(x["position"]), StartDate = today.AddDays(Int(x["from"])), EndDate = today.AddDays(Int(x["to"]) + 1).AddSeconds(-1)
                });
            foreach (var x in Arr(root["places"]))
                s.Places.Add(new Place { PlaceId = Str(x["place_id"]), Main = Str(x["main"]), Secondary = Str(x["secondary"]), Lat = Dbl(x["lat"]), Lng = Dbl(x["lng"]) });
            return s;
        }

        /// <summary>Last-minute openings on the business-hours grid (every N minutes from opening) of the coming days, from a quarter of an hour ahead.</summary>
        void MakeLastMinutes(Company c, int days, int perDay, int every, int duration)
        {
            var earliest = DateTime.Now.AddMinutes(15);
            for (int day = 0; day < days; day++)
                foreach (var emp in c.Employees)
                {
                    var date = DateTime.Today.AddDays(day);
                    var free = FreeWindows(emp, date, date.AddDays(1));
                    var starts = emp.Hours.Where(h => h.Day == DayNum(date))
                        .SelectMany(h => Enumerable.Range(0, (int)((h.End - h.Start).TotalMinutes / every) + 1).Select(k => date + h.Start + TimeSpan.FromMinutes(k * every)))
                        .Where(t => t > earliest && free.Any(w => w.Start <= t && t.AddMinutes(duration) <= w.End)).Take(perDay);
                    foreach (var t in starts)
                        LastMinutes.Add(new LastMinute { Id = LastMinutes.Count + 1, Employee = emp, StartsAt = t, Duration = duration });
                }
        }

        static IEnumerable<JsonNode> Arr(JsonNode n) => n is JsonArray a ? a : Enumerable.Empty<JsonNode>();
        internal static string Str(JsonNode n) => n is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToJsonString()) : null;
        static int Int(JsonNode n) => int.Parse(Str(n), CultureInfo.InvariantCulture);
        static double Dbl(JsonNode n) => double.Parse(Str(n), CultureInfo.InvariantCulture);
        static (TimeSpan, TimeSpan) Span(string s) { var p = s.Split('-'); return (TimeSpan.Parse(p[0], CultureInfo.InvariantCulture), TimeSpan.Parse(p[1], CultureInfo.InvariantCulture)); }
        #endregion

        #region time
        /// <summary>Monday=1 .. Sunday=7, as the app's GetDayOfWeekAsInt.</summary>
        public static int DayNum(DateTime d) => d.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)d.DayOfWeek;

        static readonly Regex LocalStamp = new(@"^\s*(\d{4})-(\d{1,2})-(\d{1,2})(?:[T ](\d{1,2}):(\d{2})(?::(\d{2})(?:\.\d+)?)?)?");

        /// <summary>Reads "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", the "u" form and ISO stamps as local wall clock: a Z or an offset is ignored.</summary>
        public static DateTime? ParseLocal(string text)
        {
            var m = LocalStamp.Match(text ?? "");
            if (!m.Success)
                return null;
            int G(int i) => m.Groups[i].Success ? int.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture) : 0;
            return new DateTime(G(1), G(2), G(3), G(4), G(5), G(6));
        }

        public static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double R(double x) => x * Math.PI / 180;
            var a = Math.Pow(Math.Sin(R(lat2 - lat1) / 2), 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Pow(Math.Sin(R(lon2 - lon1) / 2), 2);
            return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
        #endregion

        #region availability
        public IEnumerable<Reservation> ActiveOf(Employee e) => Reservations.Where(r => r.Employee == e && r.Active);
        public bool Busy(Employee e, DateTime start, DateTime end) => ActiveOf(e).Any(r => r.Start < end && start < r.End);

        /// <summary>
        /// The free time of one company user between from and to: the day's opening hours (or an exception's replacement
        /// hours), less full and partial closures, holidays, active reservations and the time already past.
        /// </summary>
        public List<(DateTime Start, DateTime End)> FreeWindows(Employee e, DateTime from, DateTime to)
        {
            var now = DateTime.Now;
            now = now.Date.AddMinutes(Math.Ceiling(now.TimeOfDay.TotalMinutes / 5) * 5);
            var result = new List<(DateTime, DateTime)>();
            var busy = ActiveOf(e).Select(r => (r.Start, r.End)).Concat(Holidays.Where(h => h.Employee == e).Select(h => (h.StartAt, h.ExpireAt))).ToList();
            for (var d = from.Date; d < to; d = d.AddDays(1))
            {
                var exceptions = Exceptions.Where(x => x.Employee == e && x.Day == DayNum(d) && x.From.Date <= d && x.To.Date >= d).ToList();
                if (exceptions.Any(x => x.Close))
                    continue;
                var replaced = exceptions.Where(x => !x.Partial).Select(x => (d + x.Start, d + x.End)).ToList();
                var open = replaced.Count > 0 ? replaced : e.Hours.Where(h => h.Day == DayNum(d)).Select(h => (d + h.Start, d + h.End)).ToList();
                var blocks = busy.Concat(exceptions.Where(x => x.Partial).Select(x => (d + x.Start, d + x.End)))
                    .Append((DateTime.MinValue, from > now ? from : now)).Append((to, DateTime.MaxValue)).OrderBy(b => b.Item1).ToList();
                foreach (var (start, end) in open)
                {
                    var cursor = start;
                    foreach (var (bs, be) in blocks.Where(b => b.Item2 > start && b.Item1 < end))
                    {
                        if (bs > cursor)
                            result.Add((cursor, bs));
                        if (be > cursor)
                            cursor = be;
                    }
                    if (cursor < end)
                        result.Add((cursor, end));
                }
            }
            return result;
        }

        /// <summary>Slots of the given length laid end to end in the free windows.</summary>
        public IEnumerable<(DateTime Start, DateTime End)> Slots(Employee e, int minutes, DateTime from, DateTime to)
        {
            foreach (var (start, end) in FreeWindows(e, from, to))
                for (var t = start; t.AddMinutes(minutes) <= end; t = t.AddMinutes(minutes))
                    yield return (t, t.AddMinutes(minutes));
        }

        public IEnumerable<Offer> Offers(Company c)
        {
            var owner = c.Employees.FirstOrDefault();
            if (c.IsCalendly)
                return owner == null ? Enumerable.Empty<Offer>() : c.EventTypes.Select(t => new Offer(t.Id, t.Name, t.Duration, owner));
            if (c.IsProgenda)
                return owner == null ? Enumerable.Empty<Offer>() : c.Services.Select(t => new Offer(int.Parse(t.Id), t.Name, t.Duration, owner));
            return c.UserTreatments.Where(u => !u.Treatment.Grouped).Select(u => new Offer(u.Treatment.Id, u.Treatment.Title, u.Treatment.Duration, u.Employee));
        }

        public IEnumerable<Reservation> BookingsOf(UserTreatment session) => Reservations.Where(r => r.UserTreatmentId == session.Id && r.Active);

        public int Taken(UserTreatment session) => BookingsOf(session).Count();

        public IEnumerable<UserTreatment> OpenSessions(Company c, DateTime from, DateTime to) =>
            c.UserTreatments.Where(u => u.Treatment.Grouped && u.Start >= from && u.Start < to && u.Start > DateTime.Now && Taken(u) < u.Treatment.Seats);

        public IEnumerable<LastMinute> OpenLastMinutes(Company c, DateTime from, DateTime to) =>
            LastMinutes.Where(l => l.Employee.Company == c && l.TakenBy == 0 && l.StartsAt > DateTime.Now && l.StartsAt >= from && l.StartsAt < to);

        /// <summary>Open time of a company in a period, one row a free window per offer (own treatments, Calendly, Progenda) and one per group session with seats left.</summary>
        public IEnumerable<(Offer Offer, DateTime Start, DateTime End)> OpenSlots(Company c, DateTime from, DateTime to)
        {
            foreach (var group in Offers(c).GroupBy(o => o.Employee))
            {
                var windows = FreeWindows(group.Key, from, to);
                foreach (var (start, end) in windows)
                    foreach (var offer in group.Where(o => (end - start).TotalMinutes >= o.Duration))
                        yield return (offer, start, end);
            }
            foreach (var u in OpenSessions(c, from, to))
                yield return (new Offer(u.Treatment.Id, u.Treatment.Title, u.Treatment.Duration, u.Employee), u.Start, u.End);
        }

        public bool Available(Company c, DateTime from, DateTime to, bool lastMinutes) =>
            (lastMinutes && OpenLastMinutes(c, from, to).Any()) || OpenSlots(c, from, to).Any();
        #endregion

        #region bookings
        public const string AlreadyReserved = "Reservation already Reserved";

        /// <summary>An own booking (E30): a variable treatment refuses an overlap, a group session refuses when full.</summary>
        public (Reservation, string) Book(int customerId, string userTreatmentId, DateTime date, DateTime start, DateTime end)
        {
            var u = Companies.SelectMany(c => c.UserTreatments).FirstOrDefault(x => x.Id == userTreatmentId);
            if (u == null)
                return (null, "Unknown companyUserTreatmentId " + userTreatmentId);
            if (Customer(customerId) == null)
                return (null, "Unknown customer " + customerId);
            var r = new Reservation { Id = Guid.NewGuid().ToString(), CustomerId = customerId, Employee = u.Employee, UserTreatmentId = u.Id, TreatmentId = u.Treatment.Id.ToString(), TreatmentTitle = u.Treatment.Title, Duration = u.Treatment.Duration };
            if (u.Treatment.Grouped)
            {
                if (Taken(u) >= u.Treatment.Seats)
                    return (null, AlreadyReserved);
                (r.Start, r.End) = (u.Start, u.End);
            }
            else
            {
                (r.Start, r.End) = (date.Date + start.TimeOfDay, date.Date + end.TimeOfDay);
                if (r.End <= r.Start)
                    r.End = r.Start.AddMinutes(u.Treatment.Duration);
                if (Busy(u.Employee, r.Start, r.End))
                    return (null, AlreadyReserved);
            }
            Reservations.Add(r);
            return (r, null);
        }

        public Reservation TakeLastMinute(int id, int customerId)
        {
            var l = LastMinutes.FirstOrDefault(x => x.Id == id);
            if (l == null || l.TakenBy != 0 || l.StartsAt <= DateTime.Now || Customer(customerId) == null)
                return null;
            l.TakenBy = customerId;
            var r = new Reservation { Id = Guid.NewGuid().ToString(), CustomerId = customerId, Employee = l.Employee, LastMinuteId = l.Id, TreatmentId = "0", TreatmentTitle = "Last minute", Duration = l.Duration, Start = l.StartsAt, End = l.StartsAt.AddMinutes(l.Duration) };
            Reservations.Add(r);
            return r;
        }

        /// <summary>Cancels a reservation; a cancelled last-minute opens again.</summary>
        public void Cancel(Reservation r)
        {
            r.Cancelled = true;
            var l = LastMinutes.FirstOrDefault(x => x.Id == r.LastMinuteId);
            if (l != null && l.TakenBy == r.CustomerId)
                l.TakenBy = 0;
        }

        /// <summary>A Calendly invitee books the event type's time; the TurnUp customer is linked later (insertCalendlyReservation).</summary>
        public (Reservation, string) ScheduleCalendly(EventType t, DateTime start, string email)
        {
            var owner = t.Company.Employees.FirstOrDefault();
            if (owner == null || !FreeWindows(owner, start, start.AddMinutes(t.Duration)).Any(w => w.Start <= start && start.AddMinutes(t.Duration) <= w.End))
                return (null, "This time is no longer available.");
            var r = new Reservation { Id = Guid.NewGuid().ToString(), Email = email, Employee = owner, PartnerId = 1, TreatmentId = t.Id.ToString(), TreatmentTitle = t.Name, Duration = t.Duration, Start = start, End = start.AddMinutes(t.Duration) };
            Reservations.Add(r);
            return (r, null);
        }

        public string NewOtp(Customer c)
        {
            c.Otp = random.Next(1000, 10000).ToString(CultureInfo.InvariantCulture);
            var line = $"SMS to {c.Phone}: {c.Otp}";
            Sms.Add(line);
            Console.WriteLine(line);
            return c.Otp;
        }
        #endregion
    }
}
