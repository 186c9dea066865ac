using System;
using System.Collections.Generic;

namespace time.track.logic.Reporting
{
    /// <summary>
    /// One audit log entry as the report shows it, with the fields that changed.
    /// </summary>
    public class AuditReport
    {
        public string Action { get; set; }
        public string User { get; set; }
        public string App { get; set; }
        public string IpAddress { get; set; }
        public string Browser { get; set; }
        public string Device { get; set; }
        public DateTime Date { get; set; }
        public string Table { get; set; }
        public Guid RecordId { get; set; }
        public List<AuditReportItem> Changes { get; set; } = new List<AuditReportItem>();
    }
}
