/*
 * GenerateAuditReportList turns the audit log that GenericRepository writes into one report entry
 * per insert, update or delete, giving the acting user's name, the table, the record and the
 * changed fields, and its action and date filters narrow that list. The constructor empties
 * Employees and AuditLog so only this test's entries are read.
 */
using System;
using System.Linq;
using DataLayer.Repositories;
using time.track.logic;
using time.track.logic.Dtos;
using time.track.logic.Reporting;
using Xunit;

namespace time.track.tests
{
    public class AuditReportTests
    {
        public AuditReportTests() => Db.Empty("Employees", "AuditLog");

        [Fact]
        public void GetDataReportsTheFieldsThatEachActionChanged()
        {
            var user = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = 1, Name = "Ana" };
            // This repository has no IdEmployees set, so the report names its insert's user
            // "Unknown"; the later actions run under Ana's id and report her name.
            new GenericRepository(Db.ConnectionString).Insert(user);
            // afterFirst splits the log: as startDate it keeps the three later entries, and as
            // endDate it keeps only the first.
            DateTime afterFirst = DateTime.Now;
            var logic = new Logic(Db.ConnectionString);
            GenericRepository repository = logic.DbMethods.GenericRepository;
            repository.IdEmployees = user.IdEmployees;
            var employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = 2, Name = "Rui", CreatedAt = DateTime.Now };
            repository.Insert(employee);
            employee.Name = "Rui Costa";
            employee.UpdatedAt = DateTime.Now;
            repository.Update(employee);
            repository.Delete<EmployeeDto>(employee.IdEmployees);

            var report = GenerateAuditReportList.GetData(logic);

            Assert.Equal(new[] { "Insert", "Insert", "Update", "Delete" }, report.Select(r => r.Action));
            Assert.Equal(new[] { "Unknown", "Ana", "Ana", "Ana" }, report.Select(r => r.User));
            Assert.Equal(("Employees", employee.IdEmployees), (report[1].Table, report[1].RecordId));
            // An insert lists these three fields with empty old values; IdDepartment was never set
            // and shows as Guid.Empty.
            Assert.Equal(new[] { ("Number", "", "2"), ("Name", "", "Rui"), ("IdDepartment", "", Guid.Empty.ToString()) },
                report[1].Changes.Select(c => (c.FieldName, c.OldValue, c.NewValue)));
            // Only Name is reported for the update, although UpdatedAt was also set before it.
            Assert.Equal(("Name", "Rui", "Rui Costa"), report[2].Changes.Select(c => (c.FieldName, c.OldValue, c.NewValue)).Single());
            Assert.Equal(new[] { ("Number", "2", ""), ("Name", "Rui Costa", ""), ("IdDepartment", Guid.Empty.ToString(), "") },
                report[3].Changes.Select(c => (c.FieldName, c.OldValue, c.NewValue)));

            Assert.Equal("Update", GenerateAuditReportList.GetData(logic, actionFilter: "Update").Single().Action);
            Assert.Equal(3, GenerateAuditReportList.GetData(logic, startDate: afterFirst).Count);
            Assert.Equal("Unknown", GenerateAuditReportList.GetData(logic, endDate: afterFirst).Single().User);
        }
    }
}
