namespace Rendania
{
    // The narration hands the player picks from; the pick indexes a text's pronoun pair ({P:he/she})
    public static class NarrationHandType
    {
        public const int Woman = 1;
    }
}
