/*
 * Holds one absence together with its reason's flags, colors, name and abbreviation, all taken
 * from the constructor's arguments. Ids are strings here, while AbsenceDto and ReasonDto use
 * Guids, and DiscountFromExpectedHours is a bool, while ReasonDto stores it as an int.
 */
using System;

namespace time.track.logic.Objects
{
    /// <summary>
    /// One absence of an employee with the details of its reason, as the caller gives them.
    /// </summary>
    public class Absences
    {
        public string IdAbsences { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string IdReasons { get; set; }
        /// <summary>
        /// These counts are kept as given and not normalised, so 0 days with 90 minutes stays as it
        /// is and is not turned into 1 hour and 30 minutes.
        /// </summary>
        public int NumberDays { get; set; }
        public int Hours { get; set; }
        public int Minutes { get; set; }
        public bool DiscountFromExpectedHours { get; set; }
        public bool CountToEffectiveHours { get; set; }
        public bool DiscountFromCompensatoryBreak { get; set; }
        public string TextColor { get; set; }
        public string BackColor { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public bool CountAsDayOff { get; set; }

        /// <summary>
        /// Each argument is stored unchanged in the property of the same name, without any check,
        /// so null strings stay null and the properties can still be set later.
        /// </summary>
        public Absences(Logic logic, string idAbsences, DateTime startDate, DateTime endDate, string idReasons, int numberDays, int hours, int minutes,
            bool discountFromExpectedHours, bool countToEffectiveHours, bool discountFromCompensatoryBreak,
            string textColor, string backColor, string name, string abbreviation, bool countAsDayOff)
        {
            IdAbsences = idAbsences;
            StartDate = startDate;
            EndDate = endDate;
            IdReasons = idReasons;
            NumberDays = numberDays;
            Hours = hours;
            Minutes = minutes;
            DiscountFromExpectedHours = discountFromExpectedHours;
            CountToEffectiveHours = countToEffectiveHours;
            DiscountFromCompensatoryBreak = discountFromCompensatoryBreak;
            TextColor = textColor;
            BackColor = backColor;
            Name = name;
            Abbreviation = abbreviation;
            CountAsDayOff = countAsDayOff;
        }
    }
}
