namespace Models.Enums
{
    /// <summary>
    /// The clients that RequestExector registers: API, PUBLIC_API and AUTH. The other names are
    /// the services as callers know them, each sent through one of those clients.
    /// </summary>
    public enum ServiceType
    {
        API,
        PUBLIC_API,
        AUTH,
        ValneTia = API,
        Portal = AUTH,
        Default = API
    }
}
