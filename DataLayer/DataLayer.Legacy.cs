using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using time.track.logic.Dtos;
using SharedUtils = time.track.utils.Utilities;
using DataLayer.Repositories;

namespace DataLayer
{
    /// <summary>
    /// The data layer's connection, its generic repository, and the queries that hand back
    /// DataTables.
    /// </summary>
    public partial class DataLayer
    {
        private readonly string _connectionString;

        public GenericRepository GenericRepository { get; }

        public DataLayer(string connectionString)
        {
            _connectionString = connectionString;
            GenericRepository = new GenericRepository(connectionString);
        }

        private DataTable QueryDataTable(string sql, object parameters)
        {
            using var connection = new SqlConnection(_connectionString);
            using var reader = connection.ExecuteReader(sql, parameters);
            DataTable table = new DataTable();
            table.Load(reader);
            // The rows are the caller's to change, as a filled SqlDataAdapter table's are.
            foreach (DataColumn column in table.Columns)
            {
                column.ReadOnly = false;
            }
            return table;
        }

        /// <summary>
        /// The live employees with idEmployees, number and name, by number.
        /// </summary>
        public DataTable getAllEmployeesDetails(string idUsers)
        {
            return QueryDataTable("SELECT idEmployees, number, name FROM Employees WHERE deletedAt IS NULL ORDER BY number", null);
        }

        /// <summary>
        /// The employee's live vacation days (one row a day) from startDate up to endDate.
        /// </summary>
        public DataTable getVacationsByDateAndIdEmployees(DateTime startDate, DateTime endDate, Guid idEmployees)
        {
            return QueryDataTable(@"
                SELECT * FROM Vacations
                WHERE deletedAt IS NULL AND idEmployees = @IdEmployees AND startDate >= @StartDate AND startDate < @EndDate
                ORDER BY startDate", new { IdEmployees = idEmployees, StartDate = startDate, EndDate = endDate });
        }

        /// <summary>
        /// The live holidays that fall on the day of the given date.
        /// </summary>
        public DataTable getHolidaysByDate(DateTime date)
        {
            return QueryDataTable("SELECT * FROM Holidays WHERE deletedAt IS NULL AND holidayDate >= @StartDate AND holidayDate < @EndDate",
                new { StartDate = date.Date, EndDate = date.Date.AddDays(1) });
        }

        /// <summary>
        /// The live schedule assigned to the employee on the day of the given date, or null.
        /// </summary>
        public ScheduleDto GetScheduleDto(string idEmployees, DateTime date)
        {
            string query = @"
                SELECT s.*
                FROM EmployeesSchedules es
                JOIN Schedules s ON es.idSchedules = s.idSchedules
                WHERE es.deletedAt IS NULL AND s.deletedAt IS NULL AND es.idEmployees = @IdEmployees
                  AND es.scheduleDate >= @StartDate AND es.scheduleDate < @EndDate";
            return GenericRepository.QueryCustom<ScheduleDto>(query, new { IdEmployees = idEmployees, StartDate = date.Date, EndDate = date.Date.AddDays(1) }).FirstOrDefault();
        }

        /// <summary>
        /// The production rows of the listed employees ("'a','b'") that start within the period,
        /// with their task's columns, by employee and start.
        /// </summary>
        public DataTable getTaskManagementProductionByDateAndIdEmployees(DateTime startDate, DateTime stopDate, string listIdEmployees)
        {
            string query = @"
                SELECT p.idTaskManagementProduction, p.idEmployees, p.idTaskManagement, p.startDate, p.endDate, p.numberMinutes,
                       p.indexProduction, p.packageHours, t.taskManagementIndexType, t.taskManagementIndexValue, t.countToPackageHours, t.average
                FROM TaskManagementProduction p
                JOIN TaskManagement t ON p.idTaskManagement = t.idTaskManagement
                WHERE p.idEmployees IN @IdEmployees AND p.startDate >= @StartDate AND p.startDate <= @StopDate
                ORDER BY p.idEmployees, p.startDate";
            return QueryDataTable(query, new { IdEmployees = SharedUtils.SplitIdList(listIdEmployees), StartDate = startDate, StopDate = stopDate });
        }

        /// <summary>
        /// The quantity and minutes summed over the employee's rows of that task that start that day.
        /// </summary>
        public DataTable getTaskManagementProductionTotalsByDay(string idEmployees, DateTime day, string idTaskManagement)
        {
            return QueryDataTable(@"
                SELECT SUM(quantity) AS quantity, SUM(numberMinutes) AS numberMinutes
                FROM TaskManagementProduction
                WHERE idEmployees = @IdEmployees AND idTaskManagement = @IdTaskManagement AND startDate >= @StartDate AND startDate < @EndDate",
                new { IdEmployees = idEmployees, IdTaskManagement = idTaskManagement, StartDate = day.Date, EndDate = day.Date.AddDays(1) });
        }

        public void changeTaskManagementProduction(string idTaskManagementProduction, double indexProduction, double packageHours)
        {
            using var connection = new SqlConnection(_connectionString);
            connection.Execute("UPDATE TaskManagementProduction SET indexProduction = @IndexProduction, packageHours = @PackageHours WHERE idTaskManagementProduction = @Id",
                new { Id = idTaskManagementProduction, IndexProduction = indexProduction, PackageHours = packageHours });
        }

        /// <summary>
        /// The employee's package hours summed over the rows that end up to that date; 0 when none.
        /// </summary>
        public double getTaskManagementProductionAccumulatedByDateAndIdEmployees(DateTime endDate, string idEmployees)
        {
            using var connection = new SqlConnection(_connectionString);
            return connection.ExecuteScalar<double>("SELECT COALESCE(SUM(packageHours), 0) FROM TaskManagementProduction WHERE idEmployees = @IdEmployees AND endDate <= @EndDate",
                new { IdEmployees = idEmployees, EndDate = endDate });
        }
    }
}
