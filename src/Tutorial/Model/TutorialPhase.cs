namespace Rendania.Tutorial.Model
{
    // The steps of the main tutorial that views react to
    public enum TutorialPhase
    {
        Needs,
        NeedsMany
    }
}
