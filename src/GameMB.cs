using Rendania.Controller;

namespace Rendania
{
    public abstract class GameMB : MB
    {
        public static GameController GameController => GameController.Instance;
    }
}
