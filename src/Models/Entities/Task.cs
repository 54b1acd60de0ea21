using System;
using System.Collections.Generic;
using Models.Enums;

namespace Models.Entities
{
    /// <summary>
    /// Notes and Attachments start empty, since Tasks.createTask trims the notes and walks the
    /// attachments.
    /// </summary>
    public class Task
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; } = string.Empty;
        public Importance Importance { get; set; }
        public DateTime? StartAt { get; set; }
        public DateTime? DueAt { get; set; }
        public List<File> Attachments { get; set; } = new List<File>();
        public string ProjectId { get; set; }
        public string GroupId { get; set; }
        public TaskSize Size { get; set; }
    }
}
