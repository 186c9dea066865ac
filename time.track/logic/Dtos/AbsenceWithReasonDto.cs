/*
 * Pairs an absence with a reason; ListAbsences holds a list of these.
 */
namespace time.track.logic.Dtos
{
    public class AbsenceWithReasonDto
    {
        public AbsenceDto Absence { get; set; }
        public ReasonDto Reason { get; set; }
    }
}
