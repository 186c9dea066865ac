/*
 * Declares the internal two-value enum Sentido: OriginalFinal (0) and FinalOriginal (1).
 */
using pteidlib;
using time.track.logic.Dtos;
using log4net;

namespace time.track.logic
{
    internal enum Sentido
    {
        OriginalFinal,
        FinalOriginal
    }
}
