using Models.Enums;

namespace ValneTia.Services.Interface {
    /// <summary>
    /// Request Builder helps the services build specific requests. 
    /// </summary>
    public interface IRequestBuilder {
        /// <summary>
        /// Build POST Request
        /// </summary>
        /// <param name="path">Request path for service</param>
        /// <param name="service">Service type</param>
        /// <returns>The IServiceRequest obj</returns>
        IServiceRequest buildPost(string path, ServiceType service, string requestBody);

        /// <summary>
        /// Build PUT Request
        /// </summary>
        /// <param name="path">Request path for service</param>
        /// <param name="service">Service type</param>
        /// <returns>The IServiceRequest obj</returns>
        IServiceRequest buildPut(string path, ServiceType service);

        /// <summary>
        /// Build DELETE Request
        /// </summary>
        /// <param name="path">Request path for service</param>
        /// <param name="service">Service type</param>
        /// <returns>The IServiceRequest obj</returns>
        IServiceRequest buildDelete(string path, ServiceType service, bool ignoreCleanup = false);

        /// <summary>
        /// Build GET Request
        /// </summary>
        /// <param name="path">Request path for service</param>
        /// <param name="service">Service type</param>
        /// <returns>The IServiceRequest obj</returns>
        IServiceRequest buildGet(string path, ServiceType service);

    }
}
