/*
 * One employee's production rows over two days are seeded, and
 * logicReportTaskManagementProductionEmployees.ConsultData is checked. Rows whose indexProduction
 * and packageHours hold -1 are recomputed and written back. Rows already computed keep their
 * figures unless recalc is true. accumulated is a running total of packageHours. Tasks and rows
 * are inserted by column position, so these statements follow the tables' column order.
 */
using System;
using System.Data;
using System.Linq;
using Dapper;
using time.track.logic;
using time.track.logic.Reporting;
using Xunit;

namespace time.track.tests
{
    public class ProductionReportTests
    {
        private static readonly DateTime Monday = new DateTime(2030, 1, 7);
        private readonly Logic _logic = new Logic(Db.ConnectionString);
        private readonly Guid _employee = Guid.NewGuid();
        private readonly Guid _counted = Guid.NewGuid();
        private readonly Guid _notCounted = Guid.NewGuid();
        private readonly Guid _computed = Guid.NewGuid();

        public ProductionReportTests()
        {
            Db.Empty("TaskManagement", "TaskManagementProduction");
            string task = "INSERT INTO TaskManagement VALUES (@Id, 1, 1, @Counts, 2)";
            Db.Execute(task, new { Id = _counted, Counts = true });
            Db.Execute(task, new { Id = _notCounted, Counts = false });
            string row = "INSERT INTO TaskManagementProduction VALUES (@Id, @Employee, @Task, @Start, @Start + interval '1 hour', @Minutes, @Quantity, @Index, @Hours)";
            // Average 2, 60 minutes and index 1.5 give 15 package hours.
            Db.Execute(row, new { Id = Guid.NewGuid(), Employee = _employee, Task = _counted, Start = Monday.AddHours(8), Minutes = 60, Quantity = 90, Index = -1, Hours = -1 });
            // This task does not count toward package hours, so the row gets 0 package hours and
            // the running total stays at 15.
            Db.Execute(row, new { Id = Guid.NewGuid(), Employee = _employee, Task = _notCounted, Start = Monday.AddHours(10), Minutes = 60, Quantity = 60, Index = -1, Hours = -1 });
            // This row already holds figures, 0.5 and 7, and without recalc they are kept; 15 plus
            // 7 gives the accumulated 22.
            Db.Execute(row, new { Id = _computed, Employee = _employee, Task = _counted, Start = Monday.AddDays(1).AddHours(8), Minutes = 30, Quantity = 30, Index = 0.5, Hours = 7 });
            // The row belongs to an employee who is not listed, so it stays out of the report.
            Db.Execute(row, new { Id = Guid.NewGuid(), Employee = Guid.NewGuid(), Task = _counted, Start = Monday.AddHours(8), Minutes = 60, Quantity = 90, Index = -1, Hours = -1 });
        }

        private DataTable Consult(bool recalc) =>
            logicReportTaskManagementProductionEmployees.ConsultData(_logic, $"'{_employee}'", Monday, Monday.AddDays(2), recalc);

        private static object[] Figures(DataTable table, string column) => table.Rows.Cast<DataRow>().Select(r => r[column]).ToArray();

        [Fact]
        public void RowsMarkedMinusOneAreRecomputedStoredAndAccumulated()
        {
            DataTable table = Consult(false);

            Assert.Equal(new object[] { 1.5, 1.0, 0.5 }, Figures(table, "indexProduction"));
            Assert.Equal(new object[] { 15.0, 0.0, 7.0 }, Figures(table, "packageHours"));
            // accumulated holds float values while packageHours holds doubles, so the expected
            // figures differ in type.
            Assert.Equal(new object[] { 15f, 15f, 22f }, Figures(table, "accumulated"));
            // A second query still reads 15, so the recomputed figure was stored, not only
            // returned.
            Assert.Equal(15.0, Consult(false).Rows[0]["packageHours"]);
        }

        [Fact]
        public void RecalcRecomputesComputedRowsToo()
        {
            DataTable table = Consult(true);

            // With recalc, the stored 7 is replaced by a computed 15, and the running total
            // becomes 15 + 0 + 15 = 30.
            Assert.Equal(new object[] { 15.0, 0.0, 15.0 }, Figures(table, "packageHours"));
            Assert.Equal(30f, table.Rows[2]["accumulated"]);
        }
    }
}
