using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Services
{
    public interface ITrendsService : IService
    {
        int[] GetGoodTrend( string goodName );
        int GetGoodAverageAmount( string name, float secPeriod );
        int GetCategoryAmount( string categoryName );
        void GetGoodTrendOrdered( string goodName, List<Vector2> toFill );
        int GetCategoryAverageAmount( string categoryName, float secPeriod );
        int GetTrackedAverageAmount( float periodAverageTime );
    }
}
