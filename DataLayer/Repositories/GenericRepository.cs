using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Dapper;
using time.track.Attributes;
using time.track.logic.Dtos;
using time.track.logic;
using Newtonsoft.Json;

namespace DataLayer.Repositories
{
    /// <summary>
    /// Generic CRUD over types marked with TableNameAttribute and a KeyAttribute property. Insert,
    /// Update and Delete also write an AuditLog row that carries the caller details from the
    /// properties below. Set those properties before any write.
    /// </summary>
    public class GenericRepository
    {
        private readonly string _connectionString;
        public Guid IdEmployees { get; set; } = Oids.idEmployee;
        public string IpAddress { get; set; } = string.Empty;
        public string App { get; set; } = string.Empty;
        public string BrowserInfo { get; set; } = string.Empty;
        public string DeviceInfo { get; set; } = string.Empty;
        public GenericRepository(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Each call opens its own connection, so the statements in one method do not share a
        /// transaction. An audit insert can fail after the data change has already been saved.
        /// </summary>
        private IDbConnection CreateConnection() => new SqlConnection(_connectionString);

        /// <summary>
        /// Retrieves the name of the table associated with the specified entity type.
        /// </summary>
        /// <typeparam name="T">The entity type to retrieve the table name from. Must be a reference type.</typeparam>
        /// <returns>The name of the table associated with the specified entity type.</returns>
        private string? GetTableName<T>() where T : class
        {
            var tableAttribute = typeof(T).GetCustomAttribute<TableNameAttribute>();
            return tableAttribute?.Name;
        }

        /// <summary>
        /// Retrieves the property of the specified entity type that is marked with the <see cref="KeyAttribute"/>.
        /// </summary>
        /// <typeparam name="T">The entity type to search for the key property. Must be a reference type.</typeparam>
        /// <returns>The <see cref="PropertyInfo"/> of the property marked with <see cref="KeyAttribute"/>, or <see langword="null"/> if no such property exists.</returns>
        private PropertyInfo? GetKeyProperty<T>() where T : class
        {
            // Only the first property marked [Key] is used, in reflection order.
            return typeof(T).GetProperties().FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>() != null);
        }

        /// <summary>
        /// Retrieves the properties of the specified entity type, excluding properties marked with the NotMapped attribute.
        /// Optionally excludes the key property if specified.
        /// </summary>
        /// <typeparam name="T">The entity type for which to retrieve the properties.</typeparam>
        /// <param name="ignoreKey">A boolean value indicating whether to exclude the key property from the result.</param>
        /// <returns>An enumerable collection of <see cref="PropertyInfo"/> representing the properties of the entity type, excluding properties marked with NotMapped attribute and optionally the key property.</returns>
        private IEnumerable<PropertyInfo> GetProperties<T>(bool ignoreKey) where T : class
        {
            // Properties marked [NotMapped] are excluded, so they never appear in the SQL column
            // or SET lists.
            var properties = typeof(T).GetProperties().Where(p => p.GetCustomAttribute<NotMappedAttribute>() == null).ToList();

            var keyProperty = this.GetKeyProperty<T>();
            if (ignoreKey && keyProperty != null)
            {
                properties = properties.Where(p => p != keyProperty).ToList();
            }

            return properties;
        }

        /// <summary>
        /// Retrieves an entity of type T from the database based on the specified identifier.
        /// </summary>
        /// <typeparam name="T">The type of the entity to retrieve. Must be a reference type.</typeparam>
        /// <param name="id">The identifier of the entity to retrieve.</param>
        /// <returns>The entity of type T that matches the specified identifier, or null if no entity is found.</returns>
        public T? Get<T>(object id) where T : class
        {
            using var connection = CreateConnection();
            string tableName = this.GetTableName<T>();
            PropertyInfo keyProperty = this.GetKeyProperty<T>();

            if (string.IsNullOrEmpty(tableName) || keyProperty == null)
            {
                return default;
            }

            // The table and key names come from attributes and are not parameters. Only the id
            // value is parameterised. Soft-deleted rows are treated as missing.
            string sql = $"SELECT * FROM {tableName} WHERE deletedAt IS NULL AND {keyProperty.Name} = @Id";
            return connection.QueryFirstOrDefault<T>(sql, new { Id = id });
        }

        /// <summary>
        /// Retrieves all entities of type T from the database associated with the repository.
        /// </summary>
        /// <param name="orderBy">Optional. The column name to use for sorting the results. If not provided, or if it holds characters other than letters, digits, underscores, dots, commas or spaces, results are returned without specific ordering.</param>
        /// <param name="ascending">Optional. A boolean value indicating the sort order, true for ascending (default) and false for descending.</param>
        /// <typeparam name="T">The type of the entities to retrieve. Must be a reference type.</typeparam>
        /// <returns>An <see cref="IEnumerable{T}"/> containing all entities of type T from the database, sorted as specified by the orderBy and ascending parameters, or an empty collection when the table name cannot be determined.</returns>
        public IEnumerable<T> GetAll<T>(string? orderBy = null, bool ascending = true) where T : class
        {
            using var connection = CreateConnection();
            string tableName = this.GetTableName<T>();
            if (string.IsNullOrEmpty(tableName)) return Enumerable.Empty<T>();

            string sql = $"SELECT * FROM  {tableName} WHERE deletedAt IS NULL ";
            // The orderBy text is placed into the SQL as written. The character whitelist limits
            // it to names, dots, commas and spaces, and anything else leaves the results unsorted.
            // The direction goes after the whole string, so in "a, b" only b gets DESC.
            if (!string.IsNullOrEmpty(orderBy) && orderBy.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == ',' || c == ' '))
            {
                string sortOrder = ascending ? "ASC" : "DESC";
                sql += $" ORDER BY {orderBy} {sortOrder}";
            }

            // buffered: true reads every row before the connection is disposed at the end of this
            // method.
            return connection.Query<T>(sql, buffered: true);
        }

        /// <summary>
        /// Executes a custom SQL query and maps the result to a collection of objects of type T.
        /// </summary>
        /// <typeparam name="T">The type of the objects that the SQL query results will be mapped to. Must be a reference type.</typeparam>
        /// <param name="sql">The SQL query to execute against the database.</param>
        /// <param name="parameters">Optional. An object containing parameters used in the SQL query. If not provided, the query is executed without parameters.</param>
        /// <returns>An enumerable collection of objects of type T resulting from the execution of the provided SQL query.</returns>
        public IEnumerable<T> QueryCustom<T>(string sql, object? parameters = null) where T : class
        {
            using var connection = this.CreateConnection();
            // Dapper's Query buffers by default, so the rows are already read when the using
            // disposes the connection.
            return connection.Query<T>(sql, parameters);
        }

        /// <summary>
        /// Executes a custom SQL query that returns multiple result sets and maps them to corresponding types.
        /// </summary>
        /// <param name="sql">The SQL query to execute, which can return multiple result sets.</param>
        /// <param name="resultTypes">An array of types representing the expected result sets. The order of the types must match the order of the result sets returned by the query.</param>
        /// <returns>A dictionary where the keys are the types specified in <paramref name="resultTypes"/> and the values are the corresponding enumerable collections of the mapped objects from the query results.</returns>
        public Dictionary<Type, IEnumerable<object>> QueryMultiple(string sql, params Type[] resultTypes)
        {
            using var connection = this.CreateConnection();
            // Every grid is read in resultTypes order. A type whose read does not produce an
            // IEnumerable<object> is left out of the dictionary.
            using var multi = connection.QueryMultiple(sql);

            var results = new Dictionary<Type, IEnumerable<object>>();

            foreach (var resultType in resultTypes)
            {
                // The generic Read overload that takes one bool argument (buffered) is chosen,
                // then closed over the current type at run time.
                var readMethod = typeof(SqlMapper.GridReader).GetMethods()
                    .FirstOrDefault(m => m.Name == "Read" && m.IsGenericMethodDefinition && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 1)
                    ?.MakeGenericMethod(resultType);
                // Passing true buffers each grid, so it stays readable after the reader and
                // connection are disposed.
                if (readMethod?.Invoke(multi, new object[] { true }) is IEnumerable<object> result)
                {
                    results[resultType] = result;
                }
            }

            return results;
        }

        /// <summary>
        /// Executes a custom SQL query and maps each row to objects of multiple types using the provided map function.
        /// </summary>
        /// <typeparam name="TResult">The type of the objects that the SQL query results will be mapped to.</typeparam>
        /// <param name="sql">The SQL query to execute, whose rows hold the columns of several objects.</param>
        /// <param name="types">An array of types representing the objects in each row. The order of the types must match the order of their columns in the query.</param>
        /// <param name="map">A function that maps the objects of a row (as an array of objects) to an object of type <paramref name="TResult"/>.</param>
        /// <param name="parameters">Optional parameters for the SQL query. This can be an object containing properties that will be used as query parameters.</param>
        /// <param name="splitOn">The name of the column on which to split each row into objects. The default value is "Id".</param>
        /// <returns>An enumerable collection of objects of type <paramref name="TResult"/> resulting from the execution of the provided SQL query.</returns>
        public IEnumerable<TResult> QueryMultipleObjects<TResult>(string sql, Type[] types, Func<object[], TResult> map, object? parameters = null, string splitOn = "Id")
        {
            using var connection = this.CreateConnection();

            // Dapper splits each row at the splitOn column(s) and passes one object per type to
            // map. The default "Id" will not match the "Split1" markers used by the queries in
            // DataLayer.
            return connection.Query(sql, types, objects => map(objects), parameters, splitOn: splitOn);
        }

        /// <summary>
        /// Inserts a new record into the database table associated with the specified entity type and records an audit log entry if the insertion is successful.
        /// </summary>
        /// <typeparam name="T">The entity type to be inserted. Must be a reference type.</typeparam>
        /// <param name="entity">The entity instance to be inserted into the database.</param>
        /// <returns>True if the insertion is successful; otherwise, false.</returns>
        /// <remarks>
        /// This method performs the following steps:
        /// 1. Retrieves the table name and property information for the specified entity type.
        /// 2. Constructs and executes an SQL insert command with the appropriate column names and parameter placeholders.
        /// 3. Checks the result of the insert operation.
        /// 4. If the insert is successful and the table name is not "AuditLog", it logs an audit entry with the employee ID, IP address, table name, record ID, action type and the entity values after the insert.
        /// </remarks>
        public bool Insert<T>(T entity) where T : class
        {
            using var connection = this.CreateConnection();
            string tableName = this.GetTableName<T>();
            // Every mapped property is inserted, the key included, so the caller must set the key
            // before calling Insert.
            var properties = this.GetProperties<T>(ignoreKey: false);

            if (string.IsNullOrEmpty(tableName) || !properties.Any()) return false;

            var columns = string.Join(", ", properties.Select(p => p.Name));
            var values = string.Join(", ", properties.Select(p => "@" + p.Name));
            var sql = $"INSERT INTO {tableName} ({columns}) VALUES ({values})";

            // The entity's properties supply the @Name parameters by name.
            var result = connection.Execute(sql, entity) > 0;

            // Log the create action
            if (result && tableName != "AuditLog")
            {
                var keyProperty = this.GetKeyProperty<T>();
                // The key must hold a Guid, because the cast to RecordId throws otherwise. That
                // exception comes after the row has already been inserted.
                var entityId = keyProperty.GetValue(entity);
                var auditLog = new AuditLogDto
                {
                    IdEmployees = this.IdEmployees,
                    IpAddress = this.IpAddress,
                    TableName = tableName,
                    RecordId = (Guid)entityId,
                    Action = "Insert",
                    ActionDate = DateTime.Now,
                    NewValues = JsonConvert.SerializeObject(entity),
                    App = this.App,
                    Browser = this.BrowserInfo,
                    Device = this.DeviceInfo
                };
                this.LogAudit(auditLog, connection);
            }

            return result;
        }

        /// <summary>
        /// Updates an existing record and records an audit log entry if the update is successful.
        /// </summary>
        /// <typeparam name="T">The entity type to be updated. Must be a reference type.</typeparam>
        /// <param name="entity">The entity instance holding the new values.</param>
        /// <returns>True if the update is successful; otherwise, false.</returns>
        /// <remarks>
        /// This method performs the following steps:
        /// 1. Retrieves the table name and property information for the specified entity type.
        /// 2. Constructs and executes an SQL UPDATE command with the appropriate column names and parameter placeholders.
        /// 3. Checks the result of the UPDATE operation.
        /// 4. If the update is successful, 
        /// it logs an audit entry with the employee ID, IP address, table name, record ID, action type, entity values before, and entity values after.
        /// </remarks>
        public bool Update<T>(T entity) where T : class
        {
            using var connection = this.CreateConnection();
            string tableName = this.GetTableName<T>();
            var keyProperty = this.GetKeyProperty<T>();
            var properties = this.GetProperties<T>(ignoreKey: true);

            if (string.IsNullOrEmpty(tableName) || keyProperty == null || !properties.Any()) return false;

            var setClause = string.Join(", ", properties.Select(p => $"{p.Name} = @{p.Name}"));
            // Every non-key mapped property is overwritten, so a property left unset on the entity
            // is written as its default value. The WHERE clause does not check deletedAt, so a
            // soft-deleted row can still be updated.
            var sql = $"UPDATE {tableName} SET {setClause} WHERE {keyProperty.Name} = @{keyProperty.Name}";
            var entityId = keyProperty.GetValue(entity);
            // The old values must be read before the UPDATE runs. Get skips soft-deleted rows, so
            // OldValues serialises null for them.
            var beforeEntity = this.Get<T>(entityId); // Obtener el valor antes de la actualización
            var result = connection.Execute(sql, entity) > 0;

            // Log the update action
            if (result)
            {
                var auditLog = new AuditLogDto
                {
                    IdEmployees = this.IdEmployees,
                    IpAddress = this.IpAddress,
                    TableName = tableName,
                    RecordId = (Guid)entityId,
                    Action = "Update",
                    ActionDate = DateTime.Now,
                    OldValues = JsonConvert.SerializeObject(beforeEntity),
                    NewValues = JsonConvert.SerializeObject(entity),
                    App = this.App,
                    Browser = this.BrowserInfo,
                    Device = this.DeviceInfo
                };
                this.LogAudit(auditLog, connection);
            }

            return result;
        }

        /// <summary>
        /// Marks a record of the database table associated with the specified entity type as deleted based on the given identifier,
        /// and records an audit log entry if the deletion is successful.
        /// </summary>
        /// <typeparam name="T">The entity type from which the record will be deleted. Must be a reference type.</typeparam>
        /// <param name="id">The identifier of the record to be deleted.</param>
        /// <returns>True if the deletion is successful; otherwise, false.</returns>
        /// <remarks>
        /// This method performs the following steps:
        /// 1. Retrieves the table name and key property information for the specified entity type.
        /// 2. Constructs and executes an SQL update command that sets the deletedAt column of the record.
        /// 3. Checks the result of the update operation.
        /// 4. If the Delete is successful, 
        /// it logs an audit entry with the employee ID, IP address, table name, record ID, action type and the entity values before the deletion.
        /// </remarks>
        public bool Delete<T>(Guid id) where T : class
        {
            using var connection = this.CreateConnection();
            string tableName = this.GetTableName<T>();
            var keyProperty = this.GetKeyProperty<T>();
            if (string.IsNullOrEmpty(tableName) || keyProperty == null) return false;

            // The snapshot is taken before deletedAt is set, because Get would no longer find the
            // row afterwards.
            var beforeEntity = this.Get<T>(id); // Obtener el valor antes de la actualización
            // This is a soft delete: the row stays in the table and every read here filters it out
            // through deletedAt IS NULL.
            var sql = $"UPDATE {tableName} SET deletedAt = @DeletedAt WHERE {keyProperty.Name} = @Id";
            // Running it again on a row that is already deleted still matches the key, so it
            // overwrites deletedAt and logs another Delete.
            var result = connection.Execute(sql, new { Id = id, DeletedAt = DateTime.Now }) > 0;

            // Log the delete action
            if (result)
            {
                var auditLog = new AuditLogDto
                {
                    IdEmployees = this.IdEmployees,
                    IpAddress = this.IpAddress,
                    TableName = tableName,
                    RecordId = id,
                    Action = "Delete",
                    ActionDate = DateTime.Now,
                    OldValues = JsonConvert.SerializeObject(beforeEntity),
                    App = this.App,
                    Browser = this.BrowserInfo,
                    Device = this.DeviceInfo
                };
                this.LogAudit(auditLog, connection);
            }

            return result;
        }

        /// <summary>
        /// Logs an audit entry in the audit log database table.
        /// </summary>
        /// <param name="auditLog">The <see cref="AuditLogDto"/> object representing the audit entry to be logged.</param>
        /// <param name="connection">The <see cref="IDbConnection"/> object representing the database connection.</param>
        /// <remarks>
        /// This method performs the following steps:
        /// 1. Constructs an SQL insert command to insert the audit entry into the AuditLog table.
        /// 2. Executes the SQL command using the provided database connection and audit log object.
        /// </remarks>
        private void LogAudit(AuditLogDto auditLog, IDbConnection connection)
        {
            // Every column is taken from auditLog by name. Fields that Insert, Update and Delete
            // leave unset are written as their defaults, and the id is not generated here.
            var sql = @"
                INSERT INTO AuditLog 
                (id, idEmployees, app, ipAddress, tableName, recordId, action, actionDate, oldValues, newValues, operationType, operationResult, pageName, browser, device, SearchCriteria, searchResults)
                VALUES 
                (@Id, @IdEmployees, @App, @IpAddress, @TableName, @RecordId, @Action, @ActionDate, @OldValues, @NewValues, @OperationType, @OperationResult, @PageName, @Browser, @Device, @SearchCriteria, @SearchResults)";

            connection.Execute(sql, auditLog);
        }

    }
}
