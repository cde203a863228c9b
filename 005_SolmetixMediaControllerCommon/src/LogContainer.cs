/*
 * Declares an empty public class in the common media controller namespace.
 */
namespace Solmetix.MediaController.Common
{
    public class LogContainer
    {
    }
}
