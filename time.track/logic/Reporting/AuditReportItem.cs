namespace time.track.logic.Reporting
{
    /// <summary>
    /// One field of an audit report entry with its value before and after.
    /// </summary>
    public class AuditReportItem
    {
        public string FieldName { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
