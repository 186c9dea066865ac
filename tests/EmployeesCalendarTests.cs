/*
 * Two employees are set up over one week, and GetListEmployeesCalendar is checked for one entry
 * per employee per day, with vacation, absence, holiday and weekend flags, schedule text and
 * text/back colours. On each day the first rule that fits decides the colours, so vacation,
 * absence, holiday and weekend each win over an assigned schedule. The constructor empties the
 * tables and seeds the data described by the comments inside it. Each test gets a new instance,
 * and so fresh ids.
 */
using System;
using System.Linq;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Objects;
using Xunit;

namespace time.track.tests
{
    public class EmployeesCalendarTests
    {
        /// <summary>
        /// 2030-01-07 is a Monday, and every seeded day is an offset from it.
        /// </summary>
        private static readonly DateTime Monday = new DateTime(2030, 1, 7);
        private readonly Logic _logic = new Logic(Db.ConnectionString);
        private readonly EmployeeDto _ana = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = 1, Name = "Ana" };
        private readonly EmployeeDto _rui = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = 2, Name = "Rui" };

        public EmployeesCalendarTests()
        {
            Db.Empty("Employees", "Absences", "Reasons", "Holidays", "Vacations", "Schedules", "EmployeesSchedules");
            var repository = _logic.DbMethods.GenericRepository;
            repository.Insert(_ana);
            repository.Insert(_rui);
            var reason = new ReasonDto { IdReasons = Guid.NewGuid(), Name = "Sick", TextColor = "Yellow", BackColor = "Purple" };
            repository.Insert(reason);
            var schedule = new ScheduleDto { IdSchedules = Guid.NewGuid(), Abbreviation = "N", TextColor = "Blue", Color = "Beige",
                StartTime = new TimeSpan(8, 0, 0), StopTime = new TimeSpan(17, 0, 0) };
            repository.Insert(schedule);
            // Ana: Monday on vacation, Tuesday absent, Wednesday a holiday, Friday without a schedule.
            foreach (int day in new[] { 0, 1, 2, 3, 5 })
            {
                Db.Execute("INSERT INTO EmployeesSchedules (idEmployees, idSchedules, scheduleDate) VALUES (@Employee, @Schedule, @Date)",
                    new { Employee = _ana.IdEmployees, Schedule = schedule.IdSchedules, Date = Monday.AddDays(day) });
            }
            Db.Execute("INSERT INTO Vacations (idVacations, idEmployees, startDate) VALUES (gen_random_uuid(), @Employee, @Date)", new { Employee = _ana.IdEmployees, Date = Monday });
            repository.Insert(new AbsenceDto { IdAbsences = Guid.NewGuid(), IdEmployees = _ana.IdEmployees, Reason = reason.IdReasons,
                StartDate = Monday.AddDays(1).AddHours(9), EndDate = Monday.AddDays(1).AddHours(11) });
            // Rui: absent from the Friday before up to Tuesday noon.
            repository.Insert(new AbsenceDto { IdAbsences = Guid.NewGuid(), IdEmployees = _rui.IdEmployees, Reason = reason.IdReasons,
                StartDate = Monday.AddDays(-3), EndDate = Monday.AddDays(1).AddHours(12) });
            Db.Execute("INSERT INTO Holidays (idHolidays, holidayDate) VALUES (gen_random_uuid(), @Date)", new { Date = Monday.AddDays(2) });
        }

        [Fact]
        public void EachDayGetsTheColoursOfItsFirstMatchingRule()
        {
            var calendar = new EmployeesCalendar(_logic).GetListEmployeesCalendar("", Monday, Monday.AddDays(6));

            // The range Monday to Monday+6 gives six days each, Monday to Saturday, so the end
            // date is left out; two employees times six days gives 12.
            Assert.Equal(12, calendar.Count);
            Assert.Equal(new[] { "Ana", "Rui" }, calendar.Select(c => c.Name).Distinct());
            var ana = calendar.Where(c => c.Name == "Ana").ToList();
            Assert.Equal(Enumerable.Range(0, 6).Select(d => Monday.AddDays(d)), ana.Select(c => c.Date));
            // Monday, Tuesday and Wednesday have a schedule, yet the vacation, absence and holiday
            // colours win. Thursday shows the schedule's Blue/Beige. Friday has no schedule and
            // gets Black/White. Saturday has a schedule, yet the weekend colours win.
            Assert.Equal(new[] { "White/Green", "Yellow/Purple", "White/Red", "Blue/Beige", "Black/White", "Black/LightGray" },
                ana.Select(c => $"{c.TextColor}/{c.BackColor}"));
            Assert.Equal(new[] { true, false, false, false, false, false }, ana.Select(c => c.OnVacations));
            Assert.Equal(new[] { false, true, false, false, false, false }, ana.Select(c => c.OnAbsences));
            Assert.Equal(new[] { false, false, true, false, false, false }, ana.Select(c => c.IsHoliday));
            Assert.Equal(new[] { false, false, false, false, false, true }, ana.Select(c => c.IsWeekend));
            // A schedule shows as its start and stop times, 08:00-17:00; with no schedule the text
            // is empty.
            Assert.Equal(new[] { "08:00-17:00", "" }, ana.Skip(3).Take(2).Select(c => c.ScheduleInfo));
            // Rui's absence began the Friday before, and still colours Monday and Tuesday up to
            // noon; Wednesday takes the holiday colours with no schedule at all.
            Assert.Equal(new[] { "Yellow/Purple", "Yellow/Purple", "White/Red" }, calendar.Where(c => c.Name == "Rui").Take(3).Select(c => $"{c.TextColor}/{c.BackColor}"));
        }

        [Fact]
        public void OneIdGivesThatEmployeeAlone()
        {
            // A single id without quotes is accepted. The range Monday to Monday+2 gives two days,
            // again leaving the end date out.
            var calendar = new EmployeesCalendar(_logic).GetListEmployeesCalendar(_rui.IdEmployees.ToString(), Monday, Monday.AddDays(2));

            Assert.Equal(new[] { "Rui", "Rui" }, calendar.Select(c => c.Name));
        }
    }
}
