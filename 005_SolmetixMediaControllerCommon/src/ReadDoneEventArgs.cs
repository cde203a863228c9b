/*
 * An EventArgs subclass that adds no members of its own.
 */
using System;

namespace Solmetix.MediaController.Common
{
    public class ReadDoneEventArgs : EventArgs
    {
    }
}
