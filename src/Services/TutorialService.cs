namespace Rendania.Services
{
    public interface ITutorialService : IService
    {
    }

    public class TutorialService : MetaService, ITutorialService
    {
    }
}
