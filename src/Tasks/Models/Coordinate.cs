/*
 * Mutable pair of float X and Y values used for pixel positions, targets and car state.
 */
namespace Tasks.Models
{
    public class Coordinate
    {
        private float x;

        private float y;

        public float X
        {
            get { return x; }
            set { x = value; }
        }

        public float Y
        {
            get { return y; }
            set { y = value; }
        }
    }
}
