/*
 * Describes a device by name, transport type and file-system flag, with identity based only on
 * Name. The class is also its own IEqualityComparer, which delegates to the overrides below so
 * that instances can key sets or dictionaries.
 */
using System.Collections.Generic;

namespace Solmetix.MediaController.Common
{
    public class DeviceDescriptor : IEqualityComparer<DeviceDescriptor>
    {
        public string Name { get; set; }

        public MCTransportTypes DeviceType { get; set; }

        public bool HasFileSystem { get; set; }

        public override int GetHashCode()
        {
            // Name must be set before hashing; a null Name throws NullReferenceException.
            var hash = Name.GetHashCode();
            return hash;
        }

        public override bool Equals(object obj)
        {
            DeviceDescriptor other = obj as DeviceDescriptor;
            // Comparison is on Name only, so DeviceType and HasFileSystem are ignored.
            return other != null && Name == other.Name;
        }
        public override string ToString()
        {
            // A null Name throws here, as in hashing.
            return string.Format("{0} Reader: {1}", DeviceType.ToString(), Name.ToString());
        }

        public bool Equals(DeviceDescriptor x, DeviceDescriptor y)
        {
            // Both null gives true and one null gives false; otherwise the Equals override
            // decides.
            return object.Equals(x, y);
        }

        public int GetHashCode(DeviceDescriptor obj)
        {
            return obj.GetHashCode();
        }
    }
}
