/*
 * A project that callers create with their own id.
 */
namespace Models.Entities
{
    public class Project
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
