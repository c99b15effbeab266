namespace Rendania.Model
{
    // What grows on a field of the map
    public enum FieldType
    {
        Grass
    }
}
