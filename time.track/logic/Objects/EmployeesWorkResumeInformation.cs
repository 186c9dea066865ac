using System;
using System.Collections.Generic;
using System.Data;
using time.track.logic.Dtos;

namespace time.track.logic.Objects
{
    /// <summary>
    /// One employee's data over a range of days: the schedule of each day, the vacation days and
    /// the absences.
    /// </summary>
    public class EmployeesWorkResumeInformation
    {
        public EmployeeDto Employee { get; set; }
        public Dictionary<DateTime, ScheduleDto> Schedules { get; set; }
        public DataTable DtVacations { get; set; }
        public List<AbsenceWithReasonDto> ListAbsences { get; set; }
    }
}
