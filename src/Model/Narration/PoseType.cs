namespace Rendania.Model.Narration
{
    // How a narrator stands: each pose type is shown by one of its poses, in turn
    public enum PoseType
    {
        Gone,
        Neutral,
        Happy,
        Sad
    }
}
