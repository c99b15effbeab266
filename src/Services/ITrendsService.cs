/*
 * Contract for good trends. GetGoodTrendOrdered fills a list the caller passes in instead of
 * returning one, so the caller can reuse it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rendania.Services
{
    public interface ITrendsService : IService
    {
        int GetCategoryAmount( string categoryName );
        void GetGoodTrendOrdered( string goodName, List<Vector2> toFill );
        int GetCategoryAverageAmount( string categoryName, float secPeriod );
    }
}
