/*
 * Pairs an employee with a department row.
 */
namespace time.track.logic.Dtos
{
    public class EmployeeDetailsDto
    {
        public EmployeeDto Employee { get; set; }
        public DepartmentDto Department { get; set; }
    }
}
