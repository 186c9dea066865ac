// The library's one short example: makes a Logic on TIMETRACK_DB and prints, for FROM..TO
// (yyyy-MM-dd), the audit report, the calendar of all employees and their task production report.
using System;
using System.Data;
using System.Globalization;
using time.track.logic;
using time.track.logic.Objects;
using time.track.logic.Reporting;
using SharedUtils = time.track.utils.Utilities;

// Both arguments must be dates written as yyyy-MM-dd; any other form makes ParseExact throw, and a
// missing argument ends the program before anything prints.
DateTime from = DateTime.ParseExact(args[0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
DateTime to = DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
Logic logic = new Logic(Environment.GetEnvironmentVariable("TIMETRACK_DB"));

Console.WriteLine("Audit report");
foreach (AuditReport report in GenerateAuditReportList.GetData(logic, from, to))
{
    Console.WriteLine($"{report.Date:yyyy-MM-dd HH:mm:ss} {report.User} {report.Action} {report.Table} {report.RecordId}");
    foreach (AuditReportItem change in report.Changes)
    {
        Console.WriteLine($"    {change.FieldName}: '{change.OldValue}' -> '{change.NewValue}'");
    }
}

Console.WriteLine("Employees calendar");
// An empty id list gives every employee; the calendar tests get both of their seeded employees
// this way.
foreach (EmployeesCalendar day in new EmployeesCalendar(logic).GetListEmployeesCalendar("", from, to))
{
    Console.WriteLine($"{day.Date:yyyy-MM-dd} {day.Number} {day.Name} {day.ScheduleAbbreviation} {day.ScheduleInfo} {day.TextColor}/{day.BackColor}"
        + $" vacation={day.OnVacations} absence={day.OnAbsences} holiday={day.IsHoliday} weekend={day.IsWeekend}");
}

Console.WriteLine("Task production");
// The ids of all live employees, taken from the idEmployees column, become the employee list the
// production report reads.
string allEmployees = SharedUtils.ConvertDataTableToListString(logic.DbMethods.getAllEmployeesDetails(""), "idEmployees");
// With false as the last argument, only rows still marked -1 are recomputed; the tests show true
// recomputing every row.
foreach (DataRow row in logicReportTaskManagementProductionEmployees.ConsultData(logic, allEmployees, from, to, false).Rows)
{
    // accumulated is a running total of packageHours over the listed rows.
    Console.WriteLine($"{row["idEmployees"]} {row["idTaskManagement"]} {row["startDate"]:yyyy-MM-dd HH:mm} {row["numberMinutes"]} min"
        + $" index={row["indexProduction"]} packageHours={row["packageHours"]} accumulated={row["accumulated"]}");
}
