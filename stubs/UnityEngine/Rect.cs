// Stand-in for UnityEngine.Rect: the screen rectangles the game builds and tests.
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        /// <summary>
        /// These give the lower and upper edge whatever the sign of width or height; in Unity, xMin
        /// is always x and xMax is always x + width.
        /// </summary>
        public float xMin => System.Math.Min(x, x + width);
        public float xMax => System.Math.Max(x, x + width);
        public float yMin => System.Math.Min(y, y + height);
        public float yMax => System.Math.Max(y, y + height);

        public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
    }
}
