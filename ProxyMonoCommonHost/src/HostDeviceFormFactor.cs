/*
 * Names three device categories as an enum: phone, tablet and desktop.
 */
namespace Proxy.Mono.Common.Host
{
    public enum HostDeviceFormFactor
    {
        /// <summary>
        /// Phone is 0, so an unset value reads as Phone.
        /// </summary>
        Phone,
        Tablet,
        Desktop
    }
}
