/*
 * One Schedules row, mapped by TableName and Key; Schedules builds one for each employee and day,
 * and GetStartStopSchedule formats its times.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Schedules")]
    public class ScheduleDto
    {
        [Key]
        public Guid IdSchedules { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public string TextColor { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// On the empty schedule that Schedules builds for a day with none, both times are zero, so
        /// check EmployeeHasSchedule before reading them.
        /// </summary>
        public TimeSpan StartTime { get; set; }
        public TimeSpan StopTime { get; set; }
        public DateTime? DeletedAt { get; set; }

        /// <summary>
        /// False on the empty schedule of a day that has none assigned.
        /// </summary>
        [NotMapped]
        public bool EmployeeHasSchedule { get; set; }
    }
}
