/*
 * One Department table row; EmployeeDto holds an IdDepartment Guid, and EmployeeDetailsDto pairs
 * an employee with a department.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Department")]
    public class DepartmentDto
    {
        [Key]
        public Guid IdDepartment { get; set; }
        public string Name { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
