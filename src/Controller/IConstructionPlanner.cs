using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Controller
{
    /// <summary>
    /// Plans where a drag of the pointer puts roads or fields
    /// </summary>
    public interface IConstructionPlanner
    {
        void SetUp();
        void Cancel();
        List<Vector2Int> GetPositions();
    }
}
