/*
 * DataLayer's Dto queries are run against the shared database. They cover absences joined with
 * their reasons for a list of employees, an employee with its department, a user's reasons and a
 * reason's contingents, the audit log with date and action filters, and employee contracts. Rows
 * with deletedAt set are expected to be left out. The constructor empties every table these tests
 * write, and the Insert helper asserts that GenericRepository.Insert reports success, so a failed
 * insert stops the test at the row that failed.
 */
using System;
using System.Linq;
using time.track.logic.Dtos;
using Xunit;

namespace time.track.tests
{
    public class DataLayerTests
    {
        private readonly DataLayer.DataLayer _data = new DataLayer.DataLayer(Db.ConnectionString);
        private readonly Guid _ana = Guid.NewGuid();
        private readonly Guid _rui = Guid.NewGuid();
        private static readonly DateTime Day = new DateTime(2030, 1, 7);

        public DataLayerTests() => Db.Empty("Employees", "Department", "Absences", "Reasons", "UsersReasons", "ReasonsContingent",
            "EmployeeContract", "Contracts", "AuditLog");

        private void Insert<T>(T entity) where T : class => Assert.True(_data.GenericRepository.Insert(entity));

        private ReasonDto AddReason(string name, DateTime? deletedAt = null)
        {
            var reason = new ReasonDto { IdReasons = Guid.NewGuid(), Name = name, DeletedAt = deletedAt };
            Insert(reason);
            return reason;
        }

        /// <summary>
        /// Without an end, an absence lasts two hours from its start and so stays within its start
        /// day.
        /// </summary>
        private void AddAbsence(Guid idEmployees, ReasonDto reason, DateTime start, DateTime? deletedAt = null, DateTime? end = null) =>
            Insert(new AbsenceDto { IdAbsences = Guid.NewGuid(), IdEmployees = idEmployees, Reason = reason.IdReasons, StartDate = start, EndDate = end ?? start.AddHours(2), DeletedAt = deletedAt });

        [Fact]
        public void GetAbsencesWithReasonDtoGivesTheListedEmployeesLiveAbsencesInTheRange()
        {
            var sick = AddReason("Sick");
            var doctor = AddReason("Doctor");
            AddAbsence(_ana, sick, Day.AddDays(2));
            AddAbsence(_ana, doctor, Day.AddDays(1));
            AddAbsence(_ana, sick, Day.AddDays(10));
            // This absence lies inside the range but is deleted, and it is not expected back.
            AddAbsence(_ana, sick, Day.AddDays(3), deletedAt: DateTime.Now);
            AddAbsence(_rui, doctor, Day);
            // Rui's absence starts the day before the range and ends after it, yet it is expected
            // back. An absence that runs into the range counts, not only one that starts inside
            // it.
            AddAbsence(_rui, sick, Day.AddDays(-1), end: Day.AddDays(8));
            // This absence belongs to an employee who is not in the list, so it is left out.
            AddAbsence(Guid.NewGuid(), sick, Day);

            // The list holds quoted ids separated by commas, with a space and two empty entries at
            // the end; the blanks are expected to be ignored. Ana's absence on Day+10 starts after
            // the range ends and is left out.
            var absences = _data.GetAbsencesWithReasonDto($"'{_ana}', '{_rui}',,", Day, Day.AddDays(7));

            // The expected order is by the id's text, and within one employee by start date.
            var expected = new[] { (_ana, Day.AddDays(1), "Doctor"), (_ana, Day.AddDays(2), "Sick"), (_rui, Day.AddDays(-1), "Sick"), (_rui, Day, "Doctor") }.OrderBy(a => a.Item1.ToString());
            Assert.Equal(expected, absences.Select(a => (a.Absence.IdEmployees, a.Absence.StartDate, a.Reason.Name)));
            // An empty list gives an empty result rather than every employee.
            Assert.Empty(_data.GetAbsencesWithReasonDto("", Day, Day.AddDays(7)));
        }

        [Fact]
        public void GetAbsenceWithReasonDtoGivesTheEmployeeWithTheDepartment()
        {
            var department = new DepartmentDto { IdDepartment = Guid.NewGuid(), Name = "Sales" };
            Insert(department);
            Insert(new EmployeeDto { IdEmployees = _ana, Number = 1, Name = "Ana", IdDepartment = department.IdDepartment });

            var details = _data.GetAbsenceWithReasonDto(_ana);

            Assert.Equal(("Ana", "Sales"), (details.Employee.Name, details.Department.Name));
            // An id with no employee row gives null.
            Assert.Null(_data.GetAbsenceWithReasonDto(_rui));
        }

        [Fact]
        public void ReasonQueriesGiveOnlyLiveRows()
        {
            var user = Guid.NewGuid();
            // Training and Appointment are linked to the user by live rows. Gone is linked, but
            // the reason itself is deleted. Unlinked has only a deleted link. The expected answer
            // is the first two, sorted by name.
            var linked = new[] { AddReason("Training"), AddReason("Appointment"), AddReason("Gone", DateTime.Now), AddReason("Unlinked") };
            foreach (var reason in linked.Take(3))
            {
                Db.Execute("INSERT INTO UsersReasons (idUsers, idReasons) VALUES (@User, @Reason)", new { User = user, Reason = reason.IdReasons });
            }
            Db.Execute("INSERT INTO UsersReasons (idUsers, idReasons, deletedAt) VALUES (@User, @Reason, now())", new { User = user, Reason = linked[3].IdReasons });
            var contingents = new[] { Guid.NewGuid(), Guid.NewGuid() };
            foreach (var id in contingents)
            {
                Insert(new ReasonContingentDto { IdReasonsContingent = id, IdReasons = linked[0].IdReasons });
            }
            // A deleted contingent, and one belonging to another reason, must not be returned with
            // the two live ones.
            Insert(new ReasonContingentDto { IdReasonsContingent = Guid.NewGuid(), IdReasons = linked[0].IdReasons, DeletedAt = DateTime.Now });
            Insert(new ReasonContingentDto { IdReasonsContingent = Guid.NewGuid(), IdReasons = linked[1].IdReasons });

            Assert.Equal(new[] { "Appointment", "Training" }, _data.GetReasonsByUserDto(user).Select(r => r.Name));
            Assert.Equal(contingents.OrderBy(c => c), _data.GetReasonsContingentDto(linked[0].IdReasons).Select(c => c.IdReasonsContingent).OrderBy(c => c));
        }

        [Fact]
        public void GetAuditLogDtoFiltersByDatesAndAction()
        {
            foreach (var (days, action) in new[] { (0, "Insert"), (1, "Update"), (2, "Delete") })
            {
                Insert(new AuditLogDto { Action = action, ActionDate = Day.AddDays(days) });
            }

            Assert.Equal(new[] { "Insert", "Update", "Delete" }, _data.GetAuditLogDto().Select(l => l.Action));
            // startDate keeps an entry logged exactly on that date, and endDate does too, so both
            // bounds are inclusive; entries come back in date order.
            Assert.Equal(new[] { "Update", "Delete" }, _data.GetAuditLogDto(startDate: Day.AddDays(1)).Select(l => l.Action));
            Assert.Equal(new[] { "Insert", "Update" }, _data.GetAuditLogDto(endDate: Day.AddDays(1)).Select(l => l.Action));
            // Positionally the arguments are start, end and action, and all three filters apply
            // together.
            Assert.Equal(new[] { "Update" }, _data.GetAuditLogDto(Day, Day.AddDays(2), "Update").Select(l => l.Action));
        }

        [Fact]
        public void ContractQueriesGiveTheEmployeesLiveContracts()
        {
            var contract = new ContractDto { IdContract = Guid.NewGuid() };
            var endedContract = new ContractDto { IdContract = Guid.NewGuid(), DeletedAt = DateTime.Now };
            Insert(contract);
            Insert(endedContract);
            var later = new EmployeeContractDto { IdEmployeeContract = Guid.NewGuid(), IdEmployee = _ana, IdContract = contract.IdContract, StartDate = Day.AddDays(30) };
            var first = new EmployeeContractDto { IdEmployeeContract = Guid.NewGuid(), IdEmployee = _ana, IdContract = endedContract.IdContract, StartDate = Day };
            // later is inserted first but listed second, so the list is ordered by start date.
            foreach (var employeeContract in new[] { later, first })
            {
                Insert(employeeContract);
            }
            Insert(new EmployeeContractDto { IdEmployeeContract = Guid.NewGuid(), IdEmployee = _ana, IdContract = contract.IdContract, DeletedAt = DateTime.Now });
            Insert(new EmployeeContractDto { IdEmployeeContract = Guid.NewGuid(), IdEmployee = _rui, IdContract = contract.IdContract });

            // first is listed although its contract is deleted, so this query checks only the link
            // row's own deletedAt.
            Assert.Equal(new[] { first.IdEmployeeContract, later.IdEmployeeContract }, _data.GetListEmployeeContractDto(_ana).Select(c => c.IdEmployeeContract));
            // The aggregate query also skips links to deleted contracts, which leaves only later.
            var aggregate = _data.GetEmployeeContractAggregateDto(_ana).Single();
            Assert.Equal((later.IdEmployeeContract, contract.IdContract), (aggregate.EmployeeContract.IdEmployeeContract, aggregate.Contract.IdContract));
        }
    }
}
