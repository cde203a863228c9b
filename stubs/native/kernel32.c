/*
 * Stand-in for kernel32.dll's SetErrorMode, which Mono does not have. It records the error mode
 * and returns the one before, as the real call does; there are no system error dialogs here for
 * the mode to turn off. Built by the HardwareLogic project and mapped to kernel32.dll by
 * Solmetix.MediaController.HardwareLogic.dll.config.
 */
static int error_mode;

int SetErrorMode(int new_mode)
{
    int previous_mode = error_mode;
    error_mode = new_mode;
    return previous_mode;
}
