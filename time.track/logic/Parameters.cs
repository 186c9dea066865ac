using System.Linq;
using time.track.logic.Dtos;

namespace time.track.logic
{
    /// <summary>
    /// The application's parameters (the one row of the Parameters table) and the shared cache of
    /// auxiliary tables.
    /// </summary>
    public class Parameters
    {
        public ParametersDto ParametersDto { get; }
        public AllAuxTab AllAuxTab { get; } = new AllAuxTab();

        public Parameters(Logic logic)
        {
            ParametersDto = logic.DbMethods.GenericRepository.GetAll<ParametersDto>().FirstOrDefault();
        }
    }
}
