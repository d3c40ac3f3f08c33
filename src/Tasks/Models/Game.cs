using System.Collections.Generic;

namespace Tasks.Models
{
    /// <summary>
    /// The race state sent by the server: our car's id, the map (first line only) and all cars.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Our car's id. The tests find our own car at Cars[Id].
        /// </summary>
        private int id;

        /// <summary>
        /// Only the first server line carries a map, so Program keeps its own reference to it.
        /// </summary>
        private Map map;

        private List<Car> cars;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public Map Map
        {
            get { return map; }
            set { map = value; }
        }

        public List<Car> Cars
        {
            get { return cars; }
            set { cars = value; }
        }
    }
}
