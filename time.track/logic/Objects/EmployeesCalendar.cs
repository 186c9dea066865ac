/*
 * Builds a day-by-day calendar of employees for a date range, one entry per employee per day, each
 * carrying its schedule, vacation, absence and holiday state and the colours to draw it with. The
 * shared Logic supplies everything used here: the cached employee table, the work-resume data
 * built once for the whole range, holiday checks, and the colour parameters. For each employee the
 * loop walks the days in order. For each day it resolves the schedule, finds the vacation rows and
 * overlapping absences, picks the colours by a fixed priority, and appends the entry. A day that
 * throws is logged and skipped, without stopping the rest.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using log4net;
using time.track.logic.Dtos;
using SharedUtils = time.track.utils.Utilities;

namespace time.track.logic.Objects
{
    /// <summary>
    /// One employee on one day, with schedule, vacation, absence and holiday flags and the colours
    /// used to draw that day.
    /// </summary>
    public class EmployeesCalendar
    {
        protected static readonly ILog _logger = LogManager.GetLogger(typeof(EmployeesCalendar));
        /// <summary>
        /// Every entry built by GetListEmployeesCalendar is given this same Logic instance.
        /// </summary>
        private readonly Logic _logic;

        public DateTime Date { get; set; }
        public string IdEmployees { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public string IdSchedules { get; set; }
        public string ScheduleName { get; set; }
        public string ScheduleAbbreviation { get; set; }
        public string ScheduleInfo { get; set; }
        public bool OnVacations { get; set; }
        /// <summary>
        /// Copied from the global parameters onto every entry, whether or not OnVacations is true.
        /// </summary>
        public string VacationsCode { get; set; }
        public bool OnAbsences { get; set; }
        public List<Absences> ListAbsences { get; set; }
        public bool IsHoliday { get; set; }
        public string TextColor { get; set; }
        public string BackColor { get; set; }
        /// <summary>
        /// Set from the day of the week on its own, so a weekend that is also a vacation day still
        /// reports true here even though it gets vacation colours.
        /// </summary>
        public bool IsWeekend { get; set; }

        public EmployeesCalendar(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>
        /// Builds one entry per employee per day from startDate up to, but not including, endDate;
        /// an empty idEmployees means all cached employees.
        /// </summary>
        public List<EmployeesCalendar> GetListEmployeesCalendar(string idEmployees, DateTime startDate, DateTime endDate)
        {
            _logger.Debug("GetListEmployeesCalendar");
            List<EmployeesCalendar> listEmployeesCalendar = new List<EmployeesCalendar>();
            string listIdEmployees;

            // The shared employee cache is filled lazily on first use and then reused by later
            // calls.
            if (_logic.Parameters.AllAuxTab.Employees == null)
            {
                _logic.Parameters.AllAuxTab.Employees = _logic.DbMethods.getAllEmployeesDetails("4a4ba34f-3395-4544-843c-db227dd9c1fb");
            }

            if (string.IsNullOrEmpty(idEmployees))
            {
                // listIdEmployees is a single string, built here from the idEmployees column of
                // the cached table.
                listIdEmployees = SharedUtils.ConvertDataTableToListString(_logic.Parameters.AllAuxTab.Employees, "idEmployees");
            }
            else
            {
                // The caller's ids are only passed through CheckGuidStartAndEndChars and are not
                // checked against the cache.
                listIdEmployees = SharedUtils.CheckGuidStartAndEndChars(idEmployees);
            }
            _logger.Debug($"idEmployees: {listIdEmployees}");
            // firstDate keeps the caller's start, because startDate itself is reused as the day
            // cursor.
            DateTime firstDate = startDate;
            // The work resume for the whole range is fetched once, so the per-day loop reads from
            // it rather than querying per day.
            foreach (EmployeesWorkResumeInformation res in _logic.Core.BuildEmployeesDataToWorkResume(listIdEmployees, startDate, endDate, false))
            {
                // startDate is moved forward by the inner loop, so it is reset for each employee.
                startDate = firstDate;
                // endDate is exclusive. For example, start Monday 00:00 and end Wednesday 00:00
                // gives Monday and Tuesday, two entries per employee. AddDays keeps any time part
                // of startDate, and that time part is also stored in Date.
                while (startDate < endDate)
                {
                    try
                    {
                        ScheduleDto schedule = null;
                        if (res != null)
                        {
                            // The lookup key is startDate.Date, so a time part on startDate does
                            // not affect which schedule is found.
                            schedule = res.Schedules[startDate.Date];
                        }

                        if (schedule == null)
                        {
                            // Falls back to building the schedule on demand when the resume has
                            // none for that day.
                            schedule = new Schedules(_logic, res.Employee.IdEmployees.ToString(), startDate, true, true, false).SchedulesDto;
                        }

                        string textColor = "Black";
                        string backColor = "White";
                        // This is a DataTable filter with date literals that spans the day from
                        // startDate to GetEndDay(startDate). Only each row's startDate is tested,
                        // so a vacation row counts for the day it starts in.
                        DataRow[] vacations = res.DtVacations.Select(string.Concat("startDate >= '", SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")
                                                               , "' AND startDate <= '", SharedUtils.DateTimeToString(SharedUtils.GetEndDay(startDate), "yyyy-MM-dd HH:mm:ss"), "'"));
                        // This is an overlap test: the absence starts no later than the end of the
                        // day and ends no earlier than its start. For example, an absence from the
                        // 10th 14:00 to the 12th 10:00 appears on the 10th, 11th and 12th.
                        List<AbsenceWithReasonDto> dataAbsencesHours = res.ListAbsences.Where(absence => (absence.Absence.StartDate <= SharedUtils.GetEndDay(startDate) && absence.Absence.EndDate >= startDate)).ToList();
                                
                        bool onAbsences = dataAbsencesHours.Count > 0;
                        List<Absences> listAbsences = new List<Absences>();

                        if (onAbsences)
                        {
                            foreach (var absence in dataAbsencesHours)
                            {
                                // Each Absences object carries its reason's colours and flags.
                                // DiscountFromExpectedHours becomes true only when its value
                                // equals 1.
                                listAbsences.Add(new Absences(_logic, absence.Absence.IdAbsences.ToString(), absence.Absence.StartDate, absence.Absence.EndDate
                                    , absence.Reason.IdReasons.ToString(), absence.Absence.NumberDays, absence.Absence.Hours, absence.Absence.Minutes
                                    , absence.Reason.DiscountFromExpectedHours == 1, absence.Reason.CountToEffectiveHours, absence.Reason.DiscountFromCompensatoryBreak
                                    , absence.Reason.TextColor, absence.Reason.BackColor, absence.Reason.Name, absence.Reason.Abbreviation, absence.Reason.CountAsDayOff));
                            }
                        }

                        // Holidays are checked per employee, so the same date can be a holiday for
                        // one employee and not for another.
                        bool isHoliday = _logic.Core.VerifyHolidays(startDate, res.Employee.IdEmployees.ToString());
                        // Colour priority is vacation, then absence, then holiday, then weekend,
                        // then the employee's schedule; a day matching none stays black on white.
                        if (vacations.Length != 0)
                        {
                            textColor = _logic.Parameters.ParametersDto.VacationsTextColor;
                            backColor = _logic.Parameters.ParametersDto.VacationsBackColor;
                        }
                        else if (onAbsences)
                        {
                            // The first absence of the day sets the colour when several fall on
                            // the same day.
                            textColor = listAbsences.FirstOrDefault().TextColor;
                            backColor = listAbsences.FirstOrDefault().BackColor;
                        }
                        else if (isHoliday)
                        {
                            textColor = _logic.Parameters.ParametersDto.HolidaysTextColor;
                            backColor = _logic.Parameters.ParametersDto.HolidaysBackColor;
                        }
                        else if (startDate.DayOfWeek == DayOfWeek.Sunday || startDate.DayOfWeek == DayOfWeek.Saturday)
                        {
                            textColor = _logic.Parameters.ParametersDto.WeekendsTextColor;
                            backColor = _logic.Parameters.ParametersDto.WeekendsBackColor;
                        }
                        else if (schedule.EmployeeHasSchedule)
                        {
                            textColor = schedule.TextColor;
                            backColor = schedule.Color;
                        }
                        // The new entry is a plain data holder, and the colours chosen above are
                        // stored as it is built.
                        listEmployeesCalendar.Add(new EmployeesCalendar(_logic)
                        {
                            Date = startDate,
                            IdEmployees = res.Employee.IdEmployees.ToString(),
                            Name = res.Employee.Name,
                            Number = res.Employee.Number,
                            IdSchedules = schedule.IdSchedules.ToString(),
                            ScheduleName = schedule.Name,
                            ScheduleAbbreviation = schedule.Abbreviation,
                            ScheduleInfo = Utils.GetStartStopSchedule(schedule),
                            OnVacations = vacations.Length > 0,
                            VacationsCode = _logic.Parameters.ParametersDto.VacationsCode,
                            OnAbsences = onAbsences,
                            ListAbsences = listAbsences,
                            BackColor = backColor,
                            TextColor = textColor,
                            IsHoliday = isHoliday,
                            IsWeekend = startDate.DayOfWeek == DayOfWeek.Saturday || startDate.DayOfWeek == DayOfWeek.Sunday,
                        });
                    }
                    catch (Exception ex)
                    {
                        // The message does not include the employee or the day, so the exception
                        // is the only clue to which entry was dropped.
                        _logger.Error($"Error on GetListEmployeesCalendar", ex);
                    }
                    // The day is advanced whether or not the entry built; a day that throws is
                    // logged and left out.
                    startDate = startDate.AddDays(1);
                }
            }
            // Entries are grouped by employee, in the order the work resume returned them, with
            // days ascending. The list is empty when the resume yields no employees.
            return listEmployeesCalendar;
        }
    }
}
