namespace Rendania.Model
{
    /// <summary>
    /// What grows on a field of the map
    /// </summary>
    public enum FieldType
    {
        Grass
    }
}
