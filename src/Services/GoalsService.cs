namespace Rendania.Services
{
    public interface IGoalsService : IService
    {
    }

    public class GoalsService : MetaService, IGoalsService
    {
    }
}
