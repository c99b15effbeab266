using UnityEngine;

namespace Rendania.Model
{
    /// <summary>
    /// A field of the map, highlighted while the player plans on it
    /// </summary>
    public class Field
    {
        public int X { get; }
        public int Y { get; }
        public FieldType Type { get; }
        public bool IsMarked { get; private set; }
        public Color MarkColor { get; private set; }

        public Field( int x, int y, FieldType type )
        {
            X = x;
            Y = y;
            Type = type;
        }

        public void Mark( Color color, bool animate )
        {
            IsMarked = true;
            MarkColor = color;
        }

        public void UnMark() => IsMarked = false;
    }
}
