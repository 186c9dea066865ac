using System;

namespace time.track.logic
{
    /// <summary>
    /// Ids of the current session: idEmployee is the employee at work, empty until set.
    /// </summary>
    public static class Oids
    {
        public static Guid idEmployee = Guid.Empty;
    }
}
