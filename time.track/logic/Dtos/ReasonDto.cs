/*
 * One Reasons row: its name, abbreviation and colors, and flags for how an absence with this
 * reason counts against hours and days.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Reasons")]
    public class ReasonDto
    {
        [Key]
        public Guid IdReasons { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public string TextColor { get; set; }
        public string BackColor { get; set; }
        /// <summary>
        /// This is an int here, while Absences carries the same setting as a bool.
        /// </summary>
        public int DiscountFromExpectedHours { get; set; }
        public bool CountToEffectiveHours { get; set; }
        public bool DiscountFromCompensatoryBreak { get; set; }
        public bool CountAsDayOff { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
