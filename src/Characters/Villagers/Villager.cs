namespace Rendania.Characters.Villagers
{
    public class Villager : GameMB
    {
    }
}
