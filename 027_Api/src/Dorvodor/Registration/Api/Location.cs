/*
 * Three places a value can refer to: none, the server, or disk.
 */
namespace Dorvodor.Registration.Api
{
    public enum Location
    {
        None,
        Server,
        Disk
    }
}
