/*
 * Describes one level by id, lock state and screen orientation.
 */
namespace Assets.Scripts.Models
{
    public class Level
    {
        public int Id { get; set; }

        public bool IsLocked { get; set; }

        public Orientation Orientation { get; set; }
    }
}
