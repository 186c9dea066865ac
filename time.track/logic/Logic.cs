namespace time.track.logic
{
    /// <summary>
    /// The application's logic on one database: its queries, its core rules, its parameters and
    /// its auxiliary tables.
    /// </summary>
    public class Logic
    {
        public global::DataLayer.DataLayer DbMethods { get; }
        public Core Core { get; }
        public Parameters Parameters { get; }
        public AuxiliarTables AuxiliarTables { get; }

        public Logic(string connectionString)
        {
            DbMethods = new global::DataLayer.DataLayer(connectionString);
            Core = new Core(this);
            Parameters = new Parameters(this);
            AuxiliarTables = new AuxiliarTables(this);
        }
    }
}
