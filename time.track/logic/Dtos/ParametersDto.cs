/*
 * The settings row; Parameters keeps the first row that GetAll returns, which is null when the
 * table is empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Parameters")]
    public class ParametersDto
    {
        [Key]
        public Guid IdParameters { get; set; }
        /// <summary>
        /// Colors are plain strings, in text and back pairs for vacations, holidays and weekends.
        /// </summary>
        public string VacationsTextColor { get; set; }
        public string VacationsBackColor { get; set; }
        public string VacationsCode { get; set; }
        public string HolidaysTextColor { get; set; }
        public string HolidaysBackColor { get; set; }
        public string WeekendsTextColor { get; set; }
        public string WeekendsBackColor { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
