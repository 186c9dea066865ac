/*
 * One Employees table row, read whole through GetAll; AuxiliarTables keeps every row, and Core
 * matches IdEmployees as text against a quoted id list.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Employees")]
    public class EmployeeDto
    {
        [Key]
        public Guid IdEmployees { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public Guid IdDepartment { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
