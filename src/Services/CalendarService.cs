namespace Rendania.Services
{
    public interface ICalendarService : IService
    {
        int Year { get; }
    }
}
