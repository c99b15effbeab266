/*
 * Implementers report their problems as a list of text messages.
 */
using System.Collections.Generic;

namespace Rendania.Model
{
    public interface IValidable
    {
        List<string> GetProblems();
    }
}
