/*
 * Pairs an employee contract link with a contract row.
 */
namespace time.track.logic.Dtos
{
    public class EmployeeContractAggregateDto
    {
        public EmployeeContractDto EmployeeContract { get; set; }
        public ContractDto Contract { get; set; }
    }
}
