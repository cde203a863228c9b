using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Text;
using Solmetix.MediaController.Common;

namespace Solmetix.MediaController.HardwareLogic
{
    /// <summary>
    /// The WinSCard class serves as the base source of reference for the .NET implementation of
    ///     the Windows Smart Card API.
    /// </summary>
    [DebuggerStepThrough()]
    [DebuggerNonUserCode()]
    internal sealed class WinSCard
    {    
        /// <summary>
        /// This builds the control code from device type 0x31 and function 5: 0x310000 | 0x14 =
        /// 0x310014.
        /// </summary>
        public const int IOCTL_SMARTCARD_TRANSMIT = 0x31 << 16 | 5 << 2;
        /// <summary>
        /// All bits set. It is meant as the timeout value for blocking calls such as
        /// SCardGetStatusChange, meaning wait with no time limit.
        /// </summary>
        public const UInt32 INFINITE = 0xFFFFFFFF;
        
        /// <summary>
        /// The layout must match the native SCARD_READERSTATE field for field. rgbAtr is fixed at
        /// 36 bytes inline, so any array assigned to it must have exactly 36 elements for
        /// marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        internal struct SCARD_READERSTATE
        {
            /// <summary>Reader name</summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public string szReader;
            /// <summary>User-supplied data</summary>
            public IntPtr pvUserData;
            /// <summary>Current state known to the application</summary>
            public StateCode dwCurrentState;
            /// <summary>State as of last state transition</summary>
            public StateCode dwEventState;
            /// <summary>Number of bytes in rgbAtr: maximum is 36</summary>
            public uint cbAtr;
            /// <summary>Card ATR string</summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 36, ArraySubType = UnmanagedType.U1)]
            public byte[] rgbAtr;
        }

        /// <summary>
        /// A class rather than a struct, so it is passed by reference, which matches the pointer
        /// parameters of SCardTransmit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class SCARD_IO_REQUEST
        {
            /// <summary>
            /// cbPciLength has to be set by the caller to the size of this structure before the
            /// call; nothing here sets it.
            /// </summary>
            public ProtocolCode dwProtocol;
            public uint cbPciLength;

            /// <summary>
            /// Only the protocol gets a default value. cbPciLength starts at zero.
            /// </summary>
            public SCARD_IO_REQUEST()
            {
                dwProtocol = ProtocolCode.Undefined;
            }
        }

        /// <summary>
        /// Holds only constants and P/Invoke declarations. The private constructor stops instances
        /// from being created.
        /// </summary>
        private WinSCard() { } // Nobody can construct this class
	

        #region Establish and Release an Application Context
        /// <summary>
        /// Creates an uninitialized resource manager context. This service MUST be issued before any other call in the SCARD API. 
        /// Only the SCardCancel call can interrupt this specific request.
        /// </summary>
        /// <param name="dwScope">Operation-specific</param>
        /// <param name="pvReserved1">Reserved for future use and MUST be Nothing</param>
        /// <param name="pvReserved2">Reserved for future use and MUST be Nothing</param>
        /// <param name="context">A handle that identifies the resource manager context. The resource manager context is a database location handle.
        /// To release the resource manager context, call SCardReleaseContext</param>
        /// <returns>If the function succeeds, the function returns SCARD_S_SUCCESS. If the function fails, 
        /// it returns an ErrorCode</returns>
        [DllImport("winscard.dll", CharSet=CharSet.Auto)]
        public static extern ErrorCode SCardEstablishContext(ScopeCode dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out uint context);

        /// <summary>
        /// Creates an uninitialized resource manager context. This service MUST be issued before any other call in the SCARD API. 
        /// Only the SCardCancel call can interrupt this specific request.
        /// </summary>
        /// <param name="dwScope">Operation-specific</param>
        /// <param name="pvReserved1">Reserved for future use and MUST be Nothing</param>
        /// <param name="pvReserved2">Reserved for future use and MUST be Nothing</param>
        /// <param name="context">A handle that identifies the resource manager context. The resource manager context is a database location handle.
        /// To release the resource manager context, call SCardReleaseContext</param>
        /// <returns>If the function succeeds, the function returns SCARD_S_SUCCESS. If the function fails, 
        /// it returns an ErrorCode</returns>
        [DllImport("winscard.dll", CharSet = CharSet.Auto)]
        public static extern ErrorCode SCardEstablishContext(ScopeCode dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out ulong context);
        #endregion

        #region Release an Application Context
        /// <summary>
        /// Destroys a communication context to the PC/SC Resource Manager
        /// </summary>
        /// <param name="context">Handle that identifies the resource manager context. The resource manager context is a database location handle.
        /// To release the resource manager context, call SCardReleaseContext</param>
        /// <returns>If the function succeeds, the function returns SCARD_S_SUCCESS. If the function fails, 
        /// it returns an ErrorCode</returns>
        [DllImport("winscard.dll", CharSet=CharSet.Auto)]
        public static extern ErrorCode SCardReleaseContext(uint context);

        /// <summary>
        /// Destroys a communication context to the PC/SC Resource Manager
        /// </summary>
        /// <param name="context">Handle that identifies the resource manager context. The resource manager context is a database location handle.
        /// To release the resource manager context, call SCardReleaseContext</param>
        /// <returns>If the function succeeds, the function returns SCARD_S_SUCCESS. If the function fails, 
        /// it returns an ErrorCode</returns>
        [DllImport("winscard.dll", CharSet = CharSet.Auto)]
        public static extern ErrorCode SCardReleaseContext(ulong context);
        #endregion

        #region List all Configured Readers
        /// <summary>
        /// Returns a list of currently available readers on the system.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="mszGroups"></param>
        /// <param name="mszReaders"></param>
        /// <param name="pcchReaders"></param>
        /// <returns></returns>
        [DllImport("winscard.dll", EntryPoint = "SCardListReadersA", CharSet=CharSet.Ansi)]
        public static extern ErrorCode SCardListReaders(uint context, byte[] mszGroups, byte[] mszReaders, ref uint pcchReaders);
        
        /// <summary>
        /// Returns a list of currently available readers on the system.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="mszGroups"></param>
        /// <param name="mszReaders"></param>
        /// <param name="pcchReaders"></param>
        /// <returns></returns>
        [DllImport("winscard.dll", EntryPoint = "SCardListReadersA", CharSet = CharSet.Ansi)]
        public static extern ErrorCode SCardListReaders(ulong context, byte[] mszGroups, byte[] mszReaders, ref uint pcchReaders);
        #endregion

        #region List all Reader Groups
        /// <summary>
        /// With the auto-allocate length, the API allocates pmszGroups, which must later be freed
        /// with SCardFreeMemory.
        /// </summary>
        [DllImport("WINSCARD.DLL", CharSet = CharSet.Auto)]
        internal static extern ErrorCode SCardListReaderGroups(
                    uint context,
                    ref IntPtr pmszGroups,
                    ref uint pcchGroups);

        /// <summary>
        /// ulong context overload, intended for 64-bit processes where the native handle is
        /// pointer-sized.
        /// </summary>
        [DllImport("WINSCARD.DLL", CharSet = CharSet.Auto)]
        internal static extern ErrorCode SCardListReaderGroups(
                    ulong context,
                    ref IntPtr pmszGroups,
                    ref uint pcchGroups);
        #endregion

        #region Block In Wait for Card to be Inserted or Removed
        /// <summary>
        /// Enables an application to block and wait for new smart cards to become available. 
        /// Caller provides for each reader a SCARD_READERSTATE structure, supplying the current values. 
        /// This function blocks and waits until one of those values changes, and then the function 
        /// returns with updated state values in the same structures. An application MUST reinitialize 
        /// the structures to make another call to the function.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="dwTimeout"></param>
        /// <param name="rgReaderStates"></param>
        /// <param name="cReaders"></param>
        /// <returns></returns>
        [DllImport("WINSCARD.DLL", CharSet = CharSet.Auto), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal static extern ErrorCode SCardGetStatusChange(
                    uint context,
                    uint dwTimeout,
                    [In, Out] SCARD_READERSTATE[] rgReaderStates,
                    uint cReaders);

        /// <summary>
        /// Enables an application to block and wait for new smart cards to become available. 
        /// Caller provides for each reader a SCARD_READERSTATE structure, supplying the current values. 
        /// This function blocks and waits until one of those values changes, and then the function 
        /// returns with updated state values in the same structures. An application MUST reinitialize 
        /// the structures to make another call to the function.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="dwTimeout"></param>
        /// <param name="rgReaderStates"></param>
        /// <param name="cReaders"></param>
        /// <returns></returns>
        [DllImport("WINSCARD.DLL", CharSet = CharSet.Auto), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal static extern ErrorCode SCardGetStatusChange(ulong context, uint dwTimeout, [In, Out] SCARD_READERSTATE[] rgReaderStates, uint cReaders);
        #endregion

        #region Connect to a Smart Card
        /// <summary>
        /// Creates a communication channel with a card, or reestablishes the channel after it is lost.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="szReader"></param>
        /// <param name="dwShareMode"></param>
        /// <param name="dwPreferredProtocols"></param>
        /// <param name="card"></param>
        /// <param name="pdwActiveProtocol"></param>
        /// <returns></returns>
        [DllImport("winscard.dll", CharSet=CharSet.Auto)]
        public static extern ErrorCode SCardConnect(uint context, [MarshalAs(UnmanagedType.LPTStr)] string szReader, ShareCode dwShareMode, ProtocolCode dwPreferredProtocols, out int card, out ProtocolCode pdwActiveProtocol);
        /// <summary>
        /// Creates a communication channel with a card, or reestablishes the channel after it is lost.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="szReader"></param>
        /// <param name="dwShareMode"></param>
        /// <param name="dwPreferredProtocols"></param>
        /// <param name="phCard"></param>
        /// <param name="pdwActiveProtocol"></param>
        /// <returns></returns>
        [DllImport("winscard.dll", CharSet = CharSet.Auto)]
        public static extern ErrorCode SCardConnect(ulong context, [MarshalAs(UnmanagedType.LPTStr)] string szReader, ShareCode dwShareMode, ProtocolCode dwPreferredProtocols, out long phCard, out ProtocolCode pdwActiveProtocol);

        /// <summary>
        /// The card handle comes from SCardConnect. Use the int overloads with handles from the int
        /// SCardConnect, and the long overloads with handles from the long one.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardReconnect(
                    [In] int card,
                    uint dwShareMode,
                    uint dwPreferredProtocols,
                    uint dwInitialization,
                    out uint pdwActiveProtocol);

        /// <summary>
        /// long-handle overload of SCardReconnect.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardReconnect(
                    [In] long card,
                    uint dwShareMode,
                    uint dwPreferredProtocols,
                    uint dwInitialization,
                    out uint pdwActiveProtocol);
        #endregion

        #region Get Smart Card Status
        /// <summary>
        /// Provides the current status of a smart card in a reader.
        /// </summary>
        /// <param name="card"></param>
        /// <param name="szReader"></param>
        /// <param name="pcchReaderLen">If this value is set to (0), the function fills 
        /// in the pcchReaderLen parameter with the required buffer 
        /// size for the given reader.</param>
        /// <param name="pdwState">The current state of the smart card in the reader, indicated by a 
        /// flag in PCSC.cs. An application can use the flags to determine the 
        /// current state and additional actions that might be taken. More than 
        /// one of the following flags might be provided.</param>
        /// <param name="pdwProtocol"></param>
        /// <param name="pbAtr"></param>
        /// <param name="pcbAtrLen"></param>
        /// <returns></returns>
        [DllImport("WINSCARD.DLL", CharSet = CharSet.Auto), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal static extern ErrorCode SCardStatus(
                    [In] int card,
                    [MarshalAs(UnmanagedType.LPTStr)] StringBuilder szReader,
                    ref uint pcchReaderLen,
                    out StatusCode pdwState,
                    out uint pdwProtocol,
                    [Out] byte[] pbAtr,
                    ref uint pcbAtrLen);

        /// <summary>
        /// Provides the current status of a smart card in a reader.
        /// </summary>
        /// <param name="card"></param>
        /// <param name="szReader"></param>
        /// <param name="pcchReaderLen">If this value is set to (0), the function fills 
        /// in the pcchReaderLen parameter with the required buffer 
        /// size for the given reader.</param>
        /// <param name="pdwState">The current state of the smart card in the reader, indicated by a 
        /// flag in PCSC.cs. An application can use the flags to determine the 
        /// current state and additional actions that might be taken. More than 
        /// one of the following flags might be provided.</param>
        /// <param name="pdwProtocol"></param>
        /// <param name="pbAtr"></param>
        /// <param name="pcbAtrLen"></param>
        /// <returns></returns>
        [DllImport("WINSCARD.DLL", CharSet = CharSet.Auto), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        internal static extern ErrorCode SCardStatus([In] long card, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder szReader, ref uint pcchReaderLen, out StatusCode pdwState, out uint pdwProtocol, [Out] byte[] pbAtr, ref uint pcbAtrLen);
        #endregion

        #region Disconnect
        /// <summary>
        /// Terminates a connection made through SCardConnect.
        /// </summary>
        /// <param name="card">Reference value obtained from a previous call to SCardConnect</param>
        /// <param name="dwDisposition">Action to take on the card in the connected reader on close</param>
        /// <returns>Returns SCARD_S_SUCCESS if successful or a ErrorCode Error code if failure</returns>
        [DllImport("winscard.dll", CharSet = CharSet.Auto)]
        public static extern ErrorCode SCardDisconnect(long card, FinishCode dwDisposition);

        /// <summary>
        /// Terminates a connection made through SCardConnect.
        /// </summary>
        /// <param name="card">Reference value obtained from a previous call to SCardConnect</param>
        /// <param name="dwDisposition">Action to take on the card in the connected reader on close</param>
        /// <returns>Returns SCARD_S_SUCCESS if successful or a ErrorCode Error code if failure</returns>
        [DllImport("winscard.dll", CharSet = CharSet.Auto)]
        public static extern ErrorCode SCardDisconnect(int card, FinishCode dwDisposition);
        #endregion

        #region Begin Exclusive Access to a Smart Card
        /// <summary>
        /// Must be paired with SCardEndTransaction on the same handle. Other applications are
        /// locked out of the card until then.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardBeginTransaction([In] int card);

        /// <summary>
        /// long-handle overload of SCardBeginTransaction.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardBeginTransaction([In] long card);
        #endregion

        #region End Exclusive Access to a Smart Card
        /// <summary>
        /// dwDisposition chooses what happens to the card when the transaction ends, e.g. leave,
        /// reset or unpower it.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardEndTransaction(
                    [In] int card,
                    uint dwDisposition);

        /// <summary>
        /// long-handle overload of SCardEndTransaction.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardEndTransaction(
                    [In] long card,
                    uint dwDisposition);
        #endregion

        #region Send a Control Code Directly to the Smart Card Reader Driver
        /// <summary>
        /// Sends dwControlCode, for example IOCTL_SMARTCARD_TRANSMIT, to the reader driver. The
        /// size arguments must not be larger than the buffers actually passed.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardControl(
                    [In] int card,
                    uint dwControlCode,
                    [In] byte[] lpInBuffer,
                    uint nInBufferSize,
                    [In, Out] byte[] lpOutBuffer,
                    uint nOutBufferSize,
                    out uint lpBytesReturned);

        /// <summary>
        /// long-handle overload of SCardControl.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardControl(
                [In] long card,
                uint dwControlCode,
                [In] byte[] lpInBuffer,
                uint nInBufferSize,
                [In, Out] byte[] lpOutBuffer,
                uint nOutBufferSize,
                out uint lpBytesReturned);
        #endregion

        #region Exchange Data between the Smart Card and Terminal
        /// <summary>
        /// Sends an APDU to the smart card contained in the current session. NOTE: The 
        /// specified buffers must not exceed MAX_BUFFER_SIZE (264 bytes).        
        /// </summary>
        /// <param name="card">Card to Transmit Data To</param>
        /// <param name="pioSendPci">Protocol Control Information (I/O Send)</param>
        /// <param name="pbSendBuffer">Data to Transmit to the Card</param>
        /// <param name="cbSendLength">Number of Bytes to Transmit To</param>
        /// <param name="pioRecvPci">Protocol Control Information (I/O Recv)</param>
        /// <param name="pbRecvBuffer">Buffer in which to recieve data back from the card</param>
        /// <param name="pcbRecvLength">Length of data in pRecvBuffer returned by the API</param>
        /// <returns>Returns SCARD_S_SUCCESS if successful or a ErrorCode Error code if failure</returns>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardTransmit(
                    [In] int card,
                    [In] SCARD_IO_REQUEST pioSendPci,
                    [In] byte[] pbSendBuffer,
                    uint cbSendLength,
                    [In] SCARD_IO_REQUEST pioRecvPci,
                    [In, Out] byte[] pbRecvBuffer,
                    ref uint pcbRecvLength);

        /// <summary>
        /// Sends an APDU to the smart card contained in the current session. NOTE: The 
        /// specified buffers must not exceed MAX_BUFFER_SIZE (264 bytes).
        /// </summary>
        /// <param name="card">Card to Transmit Data To</param>
        /// <param name="pioSendPci">Protocol Control Information (I/O Send)</param>
        /// <param name="pbSendBuffer">Data to Transmit to the Card</param>
        /// <param name="cbSendLength">Number of Bytes to Transmit To</param>
        /// <param name="pioRecvPci">Protocol Control Information (I/O Recv)</param>
        /// <param name="pbRecvBuffer">Buffer in which to recieve data back from the card</param>
        /// <param name="pcbRecvLength">Length of data in pRecvBuffer returned by the API</param>
        /// <returns>Returns SCARD_S_SUCCESS if successful or a ErrorCode Error code if failure</returns>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardTransmit(
                    [In] long card,
                    [In] SCARD_IO_REQUEST pioSendPci,
                    [In] byte[] pbSendBuffer,
                    uint cbSendLength,
                    [In] SCARD_IO_REQUEST pioRecvPci,
                    [In, Out] byte[] pbRecvBuffer,
                    ref uint pcbRecvLength);
        #endregion

        /// <summary>
        /// Sets a reader attribute. cbAttrLen must match the bytes in pbAttr.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardSetAttrib(
                    [In] int card,
                    uint dwAttrId,
                    [In] byte[] pbAttr,
                    uint cbAttrLen);

        /// <summary>
        /// long-handle overload of SCardSetAttrib.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardSetAttrib(
                    [In] long card,
                    uint dwAttrId,
                    [In] byte[] pbAttr,
                    uint cbAttrLen);

        /// <summary>
        /// Frees buffers the API allocated for auto-allocated outputs. Use the same context that
        /// was used to get them.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardFreeMemory(
                    /* IN */ uint context,
                    // We use IntPtr for output parameters for which we defer allocation
                    // to the SCARD API.
                    /* IN */ IntPtr pvMem);

        /// <summary>
        /// ulong context overload of SCardFreeMemory.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardFreeMemory(
                    /* IN */ ulong context,
                    // We use IntPtr for output parameters for which we defer allocation
                    // to the SCARD API.
                    /* IN */ IntPtr pvMem);

        /// <summary>
        /// pbAttr is declared as ref IntPtr so the API can allocate the buffer itself; that buffer
        /// is later released with SCardFreeMemory.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardGetAttrib(
                    [In] int card,
                    // Not meant to be an array.
                    uint dwAttrId,
                    // We use IntPtr for output parameters for which we defer allocation
                    // to the SCARD API.
                    [In, Out] ref IntPtr pbAttr,
                    out uint pcbAttrLen);

        /// <summary>
        /// long-handle overload of SCardGetAttrib.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardGetAttrib(
                    [In] long card,
                    // Not meant to be an array.
                    uint dwAttrId,
                    // We use IntPtr for output parameters for which we defer allocation
                    // to the SCARD API.
                    [In, Out] ref IntPtr pbAttr,
                    out uint pcbAttrLen);


        /// <summary>
        /// Ends a blocking call, such as SCardGetStatusChange, that is waiting on this context in
        /// another thread.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardCancel(uint context);

        /// <summary>
        /// ulong context overload of SCardCancel.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardCancel(ulong context);

        /// <summary>
        /// Reports whether the context handle is still valid, for example after the resource
        /// manager has restarted.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardIsValidContext(uint context);

        /// <summary>
        /// ulong context overload of SCardIsValidContext.
        /// </summary>
        [DllImport("WINSCARD.DLL")]
        internal static extern ErrorCode SCardIsValidContext(ulong context);

    }
}
