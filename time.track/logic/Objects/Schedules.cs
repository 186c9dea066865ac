using System;
using time.track.logic.Dtos;

namespace time.track.logic.Objects
{
    /// <summary>
    /// The schedule assigned to an employee on one day.
    /// </summary>
    public class Schedules
    {
        /// <summary>
        /// The day's schedule, or an empty one with EmployeeHasSchedule false.
        /// </summary>
        public ScheduleDto SchedulesDto { get; }

        /// <summary>
        /// The three flags are kept for the callers; nothing here gives them a meaning.
        /// </summary>
        public Schedules(Logic logic, string idEmployees, DateTime date, bool flag1, bool flag2, bool flag3)
        {
            ScheduleDto schedule = logic.DbMethods.GetScheduleDto(idEmployees, date);
            SchedulesDto = schedule ?? new ScheduleDto();
            SchedulesDto.EmployeeHasSchedule = schedule != null;
        }
    }
}
