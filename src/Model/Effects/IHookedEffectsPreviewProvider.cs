namespace Rendania.Model.Effects
{
    /// <summary>
    /// What a hook would count if its effect were applied now, for the texts of effects not yet picked
    /// </summary>
    public interface IHookedEffectsPreviewProvider
    {
        float GetInitProgressFloat( HookLogic hook );
        int GetInitProgress( HookLogic hook );
        int GetFiredAmountPreview( HookLogic hook );
    }
}
