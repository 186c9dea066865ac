using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// Auxiliary tables read once, when the Logic is made.
    /// </summary>
    public class AuxiliarTables
    {
        public List<EmployeeDto> Employees { get; }

        public AuxiliarTables(Logic logic)
        {
            Employees = logic.DbMethods.GenericRepository.GetAll<EmployeeDto>().ToList();
        }
    }
}
