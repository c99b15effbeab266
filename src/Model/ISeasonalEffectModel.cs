using UnityEngine;

namespace Rendania.Model
{
    public interface ISeasonalEffectModel
    {
        SeasonEffectType Type { get; }
        bool IsPositive { get; }
        bool IsInCustomMode { get; }
        int HostilityLevel { get; }
        string Description { get; }
        Season Season { get; }
        Sprite Icon { get; }
        string DisplayName { get; }

        void Apply();
        void Revert();
    }
}
