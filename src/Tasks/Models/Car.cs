/*
 * Holds one car's state from the race server's JSON: its position in pixels, its velocity, and its
 * facing direction, each a Coordinate behind a plain get/set property.
 */
namespace Tasks.Models
{
    public class Car
    {
        private Coordinate pos;

        private Coordinate velocity;

        private Coordinate direction;

        public Coordinate Pos
        {
            get { return pos; }
            set { pos = value; }
        }

        public Coordinate Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public Coordinate Direction
        {
            get { return direction; }
            set { direction = value; }
        }
    }
}
