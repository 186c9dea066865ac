/*
 * GenericRepository is checked against the shared database. Insert, Update and Delete must change
 * the row and each add an AuditLog entry carrying the repository's IdEmployees, and Delete is a
 * soft delete. GetAll must sort only by a column it accepts, and QueryMultiple must map each
 * result set to the type given for it. The repository gets a random IdEmployees, so the audit
 * entries can be matched to it.
 */
using System;
using System.Linq;
using DataLayer.Repositories;
using time.track.logic.Dtos;
using Xunit;

namespace time.track.tests
{
    public class GenericRepositoryTests
    {
        private readonly GenericRepository _repository = new GenericRepository(Db.ConnectionString) { IdEmployees = Guid.NewGuid() };

        public GenericRepositoryTests() => Db.Empty("Employees", "Department", "AuditLog");

        private EmployeeDto AddEmployee(int number, string name)
        {
            var employee = new EmployeeDto { IdEmployees = Guid.NewGuid(), Number = number, Name = name };
            Assert.True(_repository.Insert(employee));
            return employee;
        }

        [Fact]
        public void InsertUpdateDeleteChangeTheRowAndWriteTheAuditLog()
        {
            var employee = AddEmployee(1, "Ana");
            employee.Name = "Ana Maria";
            Assert.True(_repository.Update(employee));
            Assert.Equal("Ana Maria", _repository.Get<EmployeeDto>(employee.IdEmployees).Name);
            Assert.True(_repository.Delete<EmployeeDto>(employee.IdEmployees));
            // After Delete, Get gives null, while a plain query still finds the row with DeletedAt
            // set.
            Assert.Null(_repository.Get<EmployeeDto>(employee.IdEmployees));
            Assert.NotNull(_repository.QueryCustom<EmployeeDto>("SELECT * FROM Employees").Single().DeletedAt);

            var log = _repository.QueryCustom<AuditLogDto>("SELECT * FROM AuditLog ORDER BY actionDate").ToList();
            Assert.Equal(new[] { "Insert", "Update", "Delete" }, log.Select(l => l.Action));
            Assert.All(log, l => Assert.Equal((_repository.IdEmployees, "Employees", employee.IdEmployees), (l.IdEmployees, l.TableName, l.RecordId)));
            // Old values are null for the insert and new values are null for the delete. In
            // between, the values are text in which the name appears in double quotes.
            Assert.Null(log[0].OldValues);
            Assert.Contains("\"Ana\"", log[0].NewValues);
            Assert.Contains("\"Ana\"", log[1].OldValues);
            Assert.Contains("\"Ana Maria\"", log[1].NewValues);
            Assert.Contains("\"Ana Maria\"", log[2].OldValues);
            Assert.Null(log[2].NewValues);
        }

        [Fact]
        public void GetAllSortsOnlyByAWhitelistedOrderBy()
        {
            AddEmployee(2, "B");
            AddEmployee(1, "A");
            AddEmployee(3, "C");
            Assert.Equal(new[] { 1, 2, 3 }, _repository.GetAll<EmployeeDto>("number").Select(e => e.Number));
            // The sort is ascending unless ascending is false.
            Assert.Equal(new[] { 3, 2, 1 }, _repository.GetAll<EmployeeDto>("number", ascending: false).Select(e => e.Number));
            // A ';' leaves the text out of the SQL: the call neither fails nor drops the table.
            Assert.Equal(3, _repository.GetAll<EmployeeDto>("number; DROP TABLE Employees; --").Count());
            // With no order the call returns every row; only the count is checked, since the order
            // is not fixed.
            Assert.Equal(3, _repository.GetAll<EmployeeDto>().Count());
        }

        [Fact]
        public void QueryMultipleReadsEachResultSetAsItsType()
        {
            AddEmployee(7, "Rui");
            _repository.Insert(new DepartmentDto { IdDepartment = Guid.NewGuid(), Name = "Sales" });

            // The types are given in the same order as the SELECTs, and each result set is found
            // under its type.
            var sets = _repository.QueryMultiple("SELECT * FROM Employees; SELECT * FROM Department", typeof(EmployeeDto), typeof(DepartmentDto));
            Assert.Equal("Rui", ((EmployeeDto)sets[typeof(EmployeeDto)].Single()).Name);
            Assert.Equal("Sales", ((DepartmentDto)sets[typeof(DepartmentDto)].Single()).Name);
        }
    }
}
