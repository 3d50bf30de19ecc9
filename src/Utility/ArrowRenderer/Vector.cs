/*
 * An immutable three-component vector whose addition and subtraction work component by component
 * and always return a new Vector.
 */
namespace Zenranix.Modeler.Utility.ArrowRenderer
{
    /// <summary>A vector in the drawing plane (Z is carried along for three-component callers).</summary>
    public class Vector
    {
        /// <summary>
        /// Z is 0, so adding this to a three-component vector keeps the other's Z.
        /// </summary>
        public Vector(float x, float y) : this(x, y, 0f)
        {
        }

        public Vector(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X { get; }
        public float Y { get; }
        public float Z { get; }

        public static Vector operator +(Vector a, Vector b)
        {
            return new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector operator -(Vector a, Vector b)
        {
            return new Vector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }
    }
}
