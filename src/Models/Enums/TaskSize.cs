namespace Models.Enums
{
    /// <summary>
    /// Sent to the server by name.
    /// </summary>
    public enum TaskSize
    {
        NONE,
        SMALL,
        MEDIUM,
        LARGE
    }
}
