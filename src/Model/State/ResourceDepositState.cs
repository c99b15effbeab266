/*
 * Saved state of a resource deposit, holding only its int id.
 */
using System;

namespace Rendania.Model.State
{
    [Serializable]
    public class ResourceDepositState
    {
        public int id;
    }
}
