/*
 * Declares a public enum that has no named values.
 */
namespace Solmetix.MediaController.Common
{
    public enum DeviceMediaClass
    {
    }
}
