/*
 * Builds audit report rows from audit log records. GetData reads the log entries for an optional
 * date range and action filter, matches each entry's employee id to a name in the cached employee
 * list, and turns the stored old and new values, held as JSON objects, into a list of per-field
 * changes. Action, table and field names go through Utils.GetTranslatedName, and the CreatedAt,
 * UpdatedAt and DeletedAt fields never appear as changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using time.track.logic.Dtos;

namespace time.track.logic.Reporting
{
    public class GenerateAuditReportList
    {
        public static List<AuditReport> GetData(Logic pLogic, DateTime? startDate = null, DateTime? endDate = null, string actionFilter = null)
        {
            List<AuditLogDto> auditLogs = pLogic.DbMethods.GetAuditLogDto(startDate, endDate, actionFilter);
            List<AuditReport> reportData = new List<AuditReport>();
            foreach (AuditLogDto auditLog in auditLogs)
            {
                // The employee is looked up in memory for each log entry, and an entry whose
                // IdEmployees matches no employee gets the user name "Unknown".
                EmployeeDto user = pLogic.AuxiliarTables.Employees.FirstOrDefault(e => e.IdEmployees == auditLog.IdEmployees);
                AuditReport report = new AuditReport
                {
                    Action = Utils.GetTranslatedName(auditLog.Action),
                    User = user?.Name ?? "Unknown",
                    App = auditLog.App,
                    IpAddress = auditLog.IpAddress,
                    Browser = auditLog.Browser,
                    Device = auditLog.Device,
                    Date = auditLog.ActionDate,
                    Table = Utils.GetTranslatedName(auditLog.TableName),
                    RecordId = auditLog.RecordId,
                };
                
                // An empty or null JSON string gives null here, and that picks a branch below:
                // with both sides present each field is compared, with only new values or only old
                // values every field on that side is listed, and with neither the entry keeps an
                // empty Changes list.
                Dictionary<string, object> oldValues = string.IsNullOrEmpty(auditLog.OldValues) ? null : JsonConvert.DeserializeObject<Dictionary<string, object>>(auditLog.OldValues);
                Dictionary<string, object> newValues = string.IsNullOrEmpty(auditLog.NewValues) ? null : JsonConvert.DeserializeObject<Dictionary<string, object>>(auditLog.NewValues);
                // Only the first key is removed, and only when its name starts with "Id"; any
                // later Id-prefixed keys stay and can show up as changes.
                if (oldValues?.Count > 0 && oldValues.Keys.First().StartsWith("Id"))
                { 
                    oldValues.Remove(oldValues.Keys.First());
                }
                if (newValues?.Count > 0 && newValues.Keys.First().StartsWith("Id"))
                {
                    newValues.Remove(newValues.Keys.First());
                }

                if (oldValues != null && newValues != null)
                {
                    // The union covers fields on either side, and a field missing on one side or
                    // holding null counts as an empty string. Example: old {Name:"A", Age:3} and
                    // new {Name:"B", Age:3} give a single change, Name from A to B.
                    foreach (string key in oldValues.Keys.Union(newValues.Keys))
                    {
                        if (fieldsToIgnore.Contains(key))
                            continue;

                        string oldValue = oldValues.ContainsKey(key) ? oldValues[key]?.ToString() ?? string.Empty : string.Empty;
                        string newValue = newValues.ContainsKey(key) ? newValues[key]?.ToString() ?? string.Empty : string.Empty;
                        if (oldValue != newValue)
                        {
                            report.Changes.Add(new AuditReportItem()
                            {
                                FieldName = Utils.GetTranslatedName(key),
                                OldValue = oldValue,
                                NewValue = newValue,
                            });
                        }
                    }
                }
                else if (newValues != null)
                {
                    foreach (var key in newValues.Keys)
                    {
                        if (fieldsToIgnore.Contains(key))
                            continue;

                        report.Changes.Add(new AuditReportItem()
                        {
                            FieldName = Utils.GetTranslatedName(key),
                            OldValue = string.Empty,
                            NewValue = newValues[key]?.ToString() ?? string.Empty,
                        });
                    }
                }
                else if (oldValues != null)
                {
                    foreach (var key in oldValues.Keys)
                    {
                        if (fieldsToIgnore.Contains(key))
                            continue;

                        report.Changes.Add(new AuditReportItem()
                        {
                            FieldName = Utils.GetTranslatedName(key),
                            OldValue = oldValues[key]?.ToString() ?? string.Empty,
                            NewValue = string.Empty,
                        });
                    }
                }

                reportData.Add(report);
            }

            return reportData;
        }

        /// <summary>
        /// The list is static and shared by every call, and Contains matches with case, so a key
        /// spelled "createdAt" would still be listed.
        /// </summary>
        private static List<string> fieldsToIgnore = new List<string>()
        {
            "CreatedAt",
            "UpdatedAt",
            "DeletedAt",
        };
    }
}
