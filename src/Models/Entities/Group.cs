namespace Models.Entities
{
    /// <summary>
    /// A null ParentId makes a root group of the project.
    /// </summary>
    public class Group
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ProjectId { get; set; }
        public string ParentId { get; set; }
    }
}
