using System.Data;

namespace time.track.logic
{
    /// <summary>
    /// Auxiliary tables cached on first use; each stays null until a caller fills it.
    /// </summary>
    public class AllAuxTab
    {
        public DataTable Employees { get; set; }
    }
}
