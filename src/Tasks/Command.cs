/*
 * Powers-of-two flags that Program sums into one integer command for each update.
 */
namespace Tasks
{
    public static class Command
    {
        public static int Up = 1;
        public static int Down = 2;
        public static int Left = 4;
        public static int Right = 8;
        public static int Drift = 16;
        public static int Use = 32;

    }
}
