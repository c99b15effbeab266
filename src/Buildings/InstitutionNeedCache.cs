using Rendania.Model;

namespace Rendania.Buildings
{
    // A good that an institution uses for the needs it serves
    public class InstitutionNeedCache
    {
        public bool isActive;
        public Good good;
    }
}
