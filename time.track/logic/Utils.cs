using time.track.logic.Dtos;

namespace time.track.logic
{
    public static class Utils
    {
        /// <summary>
        /// The string of that name in the logic's resources, else the name itself.
        /// </summary>
        public static string GetTranslatedName(string name)
        {
            return Properties.Resources.ResourceManager.GetString(name) ?? name;
        }

        /// <summary>
        /// The schedule's start and stop times, e.g. "08:00-17:00"; empty without a schedule.
        /// </summary>
        public static string GetStartStopSchedule(ScheduleDto schedule)
        {
            return schedule.EmployeeHasSchedule ? $@"{schedule.StartTime:hh\:mm}-{schedule.StopTime:hh\:mm}" : string.Empty;
        }
    }
}
