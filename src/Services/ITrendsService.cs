namespace Rendania.Services
{
    public interface ITrendsService : IService
    {
        int[] GetGoodTrend( string goodName );
        int GetGoodAverageAmount( string name, float secPeriod );
        int GetCategoryAmount( string categoryName );
        int GetCategoryAverageAmount( string categoryName, float secPeriod );
        int GetTrackedAverageAmount( float periodAverageTime );
    }
}
