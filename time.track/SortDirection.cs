using System;
using log4net;
using time.track.logic.Dtos;

namespace time.track
{
    /// <summary>
    /// Enum que representa a direção de ordenação.
    /// </summary>
	public enum SortDirection
    {
        /// <summary>
        /// Ordenação ascendente.
        /// </summary>
        Asc,
        /// <summary>
        /// Ordenação descendente.
        /// </summary>
        Desc
    }
}
