/*
 * Builds SQL queries for absences, employees, reasons, contingents, audit log entries and employee
 * contracts, and runs them through GenericRepository. Joined queries put a constant Split1 column
 * between the two tables' columns. QueryMultipleObjects splits each row there, and a lambda pairs
 * the two resulting DTOs into one composite object. Lists come back fully materialised with
 * ToList. A query that matches nothing yields an empty list, or null from the single-employee
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using time.track.logic.Dtos;
using SharedUtils = time.track.utils.Utilities;
using DataLayer.Repositories;
namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>
        /// Loads the live absences of the given employees that overlap the range, each paired with
        /// its reason, ordered by employee and then start date.
        /// </summary>
        public List<AbsenceWithReasonDto> GetAbsencesWithReasonDto(string listIdEmployees, DateTime startDate, DateTime endDate)
        {
            // An absence is kept if its start or end falls inside the range, or the range start
            // falls inside it; for an absence from day 3 to day 10 and a range of days 5 to 7,
            // only the third test matches. The dates are formatted as year-month-day text, which
            // SET DATEFORMAT ymd makes SQL Server read in that order.
            string query = $@"
                SET DATEFORMAT ymd;
                SELECT a.*, '' AS Split1, r.*
                FROM Absences a
                JOIN Reasons r ON a.reason = r.idReasons
                WHERE a.deletedAt IS NULL
                  AND a.idEmployees IN @IdEmployees
                  AND (
                      a.startDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR a.endDate BETWEEN '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' AND '{SharedUtils.DateTimeToString(endDate, "yyyy-MM-dd HH:mm:ss")}'
                      OR '{SharedUtils.DateTimeToString(startDate, "yyyy-MM-dd HH:mm:ss")}' BETWEEN a.startDate AND a.endDate
                  )
                ORDER BY a.idEmployees, a.startDate";
            var idEmployees = SharedUtils.SplitIdList(listIdEmployees);
            // Columns up to Split1 fill the AbsenceDto and the columns from Split1 onward fill the
            // ReasonDto, so the order of the two entries in the types array must match the SELECT.
            return GenericRepository.QueryMultipleObjects<AbsenceWithReasonDto>(query, new[] { typeof(AbsenceDto), typeof(ReasonDto) }, objects =>
            {
                var absence = (AbsenceDto)objects[0];
                var reason = (ReasonDto)objects[1];
                return new AbsenceWithReasonDto { Absence = absence, Reason = reason };
            }, new { IdEmployees = idEmployees }, "Split1")
                .ToList();
        }

        /// <summary>
        /// Returns the live employee with its department, or null when no row matches; the inner
        /// join also yields null for an employee whose department row is absent.
        /// </summary>
        public EmployeeDetailsDto GetAbsenceWithReasonDto(Guid idEmployees)
        {
            string query = @"
                SET DATEFORMAT ymd;
                SELECT e.*, '' AS Split1, d.*
                FROM Employees e
                INNER JOIN Department d ON e.idDepartment = d.idDepartment
                WHERE e.deletedAt IS NULL AND e.idEmployees = @IdEmployees ";

            return GenericRepository.QueryMultipleObjects<EmployeeDetailsDto>(query, new[] { typeof(EmployeeDto), typeof(DepartmentDto) }, objects =>
            {
                var employee = (EmployeeDto)objects[0];
                var department = (DepartmentDto)objects[1];
                return new EmployeeDetailsDto { Employee = employee, Department = department };
            }, new { IdEmployees = idEmployees }, "Split1")
                .FirstOrDefault();
        }

        /// <summary>
        /// Only reasons linked to the user through UsersReasons are returned, and both the reason
        /// and the link must be undeleted.
        /// </summary>
        public List<ReasonDto> GetReasonsByUserDto(Guid idUsers)
        {
            string query = @"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM Reasons AS r
                JOIN UsersReasons AS ur ON r.idReasons = ur.idReasons
                WHERE r.deletedAt IS NULL AND ur.deletedAt IS NULL AND ur.idUsers = @IdUsers
                ORDER BY r.name";
            return GenericRepository.QueryCustom<ReasonDto>(query, new { IdUsers = idUsers }).ToList();
        }

        public List<ReasonContingentDto> GetReasonsContingentDto(Guid idReasons)
        {
            string query = @"
                SET DATEFORMAT ymd;
                SELECT r.*
                FROM ReasonsContingent AS r
                WHERE r.deletedAt IS NULL AND r.idReasons = @IdReasons";
            return GenericRepository.QueryCustom<ReasonContingentDto>(query, new { IdReasons = idReasons }).ToList();
        }
        /// <summary>
        /// WHERE 1 = 1 lets each optional filter be appended with AND regardless of which ones are
        /// present. Both date bounds are inclusive, so an endDate at midnight leaves out entries
        /// later that same day.
        /// </summary>
        public List<AuditLogDto> GetAuditLogDto(DateTime? startDate = null, DateTime? endDate = null, string actionFilter = null)
        {
            string query = @"
            SET DATEFORMAT ymd;
            SELECT * 
            FROM AuditLog
            WHERE 1 = 1";

            if (startDate.HasValue)
            {
                query += " AND ActionDate >= @StartDate";
            }

            if (endDate.HasValue)
            {
                query += " AND ActionDate <= @EndDate";
            }

            if (!string.IsNullOrEmpty(actionFilter))
            {
                query += " AND Action = @ActionFilter";
            }

            query += " ORDER BY actionDate";
            // The anonymous object always carries all three values, even when a filter was left
            // out, but the SQL only refers to the placeholders that were appended.
            return GenericRepository.QueryCustom<AuditLogDto>(query, new
            {
                StartDate = startDate,
                EndDate = endDate,
                ActionFilter = actionFilter
            }).ToList();
        }

        public List<EmployeeContractDto> GetListEmployeeContractDto(Guid idEmployees)
        {
            string query = @"
                SET DATEFORMAT ymd;
                SELECT ec.*
                FROM EmployeeContract ec
                WHERE ec.deletedAt IS NULL AND ec.idEmployee = @IdEmployees 
                ORDER BY ec.startDate ";
            return GenericRepository.QueryCustom<EmployeeContractDto>(query, new { IdEmployees = idEmployees }).ToList();
        }

        /// <summary>
        /// The inner join and the two deletedAt checks drop a link whose contract is missing or
        /// deleted. With no ORDER BY, the rows come back in no set order, unlike
        /// GetListEmployeeContractDto.
        /// </summary>
        public List<EmployeeContractAggregateDto> GetEmployeeContractAggregateDto(Guid idEmployees)
        {
            string query = @"
                SET DATEFORMAT ymd;
                SELECT ec.*, '' AS Split1, c.*
                FROM EmployeeContract ec
                INNER JOIN Contracts c ON ec.idContract = c.idContract
                WHERE ec.deletedAt IS NULL AND c.deletedAt IS NULL AND ec.idEmployee = @IdEmployees ";

            return GenericRepository.QueryMultipleObjects<EmployeeContractAggregateDto>(query, new[] { typeof(EmployeeContractDto), typeof(ContractDto) }, objects =>
            {
                var employeeContract = (EmployeeContractDto)objects[0];
                var contract = (ContractDto)objects[1];
                return new EmployeeContractAggregateDto { EmployeeContract = employeeContract, Contract = contract };
            }, new { IdEmployees = idEmployees }, "Split1")
                .ToList();
        }
    }
}
