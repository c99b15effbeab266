namespace Rendania.Services
{
    public interface IStaticRecipesService : IService
    {
    }

    public class StaticRecipesService : MetaService, IStaticRecipesService
    {
    }
}
