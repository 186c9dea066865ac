using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using time.track.logic.Dtos;
using time.track.logic.Objects;
using SharedUtils = time.track.utils.Utilities;

namespace time.track.logic
{
    /// <summary>
    /// The rules that several screens and reports share.
    /// </summary>
    public class Core
    {
        private readonly Logic _logic;

        public Core(Logic logic)
        {
            _logic = logic;
        }

        /// <summary>
        /// One entry per live employee of the list ("'a','b'"), by number, with the schedule of
        /// every day from startDate up to endDate, and the vacation days and absences of the range.
        /// </summary>
        public List<EmployeesWorkResumeInformation> BuildEmployeesDataToWorkResume(string listIdEmployees, DateTime startDate, DateTime endDate, bool withDetails)
        {
            List<EmployeesWorkResumeInformation> list = new List<EmployeesWorkResumeInformation>();
            foreach (EmployeeDto employee in _logic.DbMethods.GenericRepository.GetAll<EmployeeDto>("number")
                .Where(e => listIdEmployees.Contains(e.IdEmployees.ToString(), StringComparison.OrdinalIgnoreCase)))
            {
                Dictionary<DateTime, ScheduleDto> schedules = new Dictionary<DateTime, ScheduleDto>();
                for (DateTime day = startDate.Date; day < endDate; day = day.AddDays(1))
                {
                    schedules[day] = new Schedules(_logic, employee.IdEmployees.ToString(), day, true, true, false).SchedulesDto;
                }
                list.Add(new EmployeesWorkResumeInformation
                {
                    Employee = employee,
                    Schedules = schedules,
                    DtVacations = _logic.DbMethods.getVacationsByDateAndIdEmployees(startDate, endDate, employee.IdEmployees),
                    ListAbsences = _logic.DbMethods.GetAbsencesWithReasonDto($"'{employee.IdEmployees}'", startDate, endDate),
                });
            }
            return list;
        }

        /// <summary>
        /// True when a live holiday falls on that date.
        /// </summary>
        public bool VerifyHolidays(DateTime date, string idEmployees)
        {
            return _logic.DbMethods.getHolidaysByDate(date).Rows.Count > 0;
        }

        /// <summary>
        /// The production index, in units per minute like the task's average: the quantity made
        /// times indexValue over the minutes, summed over the employee's rows of that task that
        /// start that day; 0 without minutes.
        /// </summary>
        public double RecalcTaskManagementProduction(string idEmployees, DateTime day, string idTaskManagement, int indexType, double indexValue)
        {
            DataRow totals = _logic.DbMethods.getTaskManagementProductionTotalsByDay(idEmployees, day, idTaskManagement).Rows[0];
            double minutes = SharedUtils.GetDouble(totals["numberMinutes"], 0);
            return minutes > 0 ? SharedUtils.GetDouble(totals["quantity"], 0) * indexValue / minutes : 0;
        }
    }
}
