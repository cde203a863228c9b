namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// Scope of a resource manager context.
    /// </summary>
    internal enum ScopeCode : uint
    {
        SCARD_SCOPE_USER = 0,
        SCARD_SCOPE_SYSTEM = 2
    }
}
