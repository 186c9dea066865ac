/*
 * One Absences table row, keyed by IdAbsences, with the range, day count and time of an absence;
 * AbsenceWithReasonDto pairs it with a ReasonDto.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Absences")]
    public class AbsenceDto
    {
        [Key]
        public Guid IdAbsences { get; set; }
        public Guid IdEmployees { get; set; }
        public Guid Reason { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// The day, hour and minute counts are separate integers, stored as they come.
        /// </summary>
        public int NumberDays { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
