namespace Rendania.WorldMap
{
    // The steps of the end of a world cycle
    public enum CycleEndPhase
    {
        AnimationsSequenceStartd,
        CycleEnded
    }
}
