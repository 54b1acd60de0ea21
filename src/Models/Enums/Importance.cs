namespace Models.Enums
{
    /// <summary>
    /// Sent to the server by name.
    /// </summary>
    public enum Importance
    {
        NORMAL,
        LOW,
        HIGH
    }
}
