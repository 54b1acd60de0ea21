namespace Models.Enums
{
    /// <summary>
    /// Sent to the server by name; FILE is an uploaded attachment.
    /// </summary>
    public enum AttachmentType
    {
        FILE
    }
}
