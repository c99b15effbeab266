/*
 * Effect rarity tiers, declared from Common up to Mythic.
 */
namespace Rendania.Model
{
    public enum EffectRarity
    {
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary,
        Mythic
    }
}
