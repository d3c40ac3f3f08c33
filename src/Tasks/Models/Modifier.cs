namespace Tasks.Models
{
    /// <summary>
    /// A bonus spot on the map
    /// </summary>
    public class Modifier
    {
    }
}
