/*
 * Reads, writes, lists and checks the state of smart card readers through the WinSCard functions,
 * presenting them as devices without a file system. Reads, writes and status checks each take a
 * static lock, connect to the named reader, do their work and disconnect in a finally block, so no
 * card handle outlives a call. Contexts live longer: a static dictionary caches one per reader
 * name, plus one for listing readers, and Dispose releases them. Reads and writes split data into
 * chunks inside one card transaction and send each as a command of count and 16-bit address; the
 * reader type found at connect picks SCardTransmit or SCardControl.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace Solmetix.MediaController.HardwareLogic
{
    using Solmetix.MediaController.Common;
    using Solmetix.Logger;

    /// <summary>
    /// Holds what Connect learned about one open card connection. Handle is a long so both paths
    /// can store it, the 32-bit path widening an int. Context is the cached context from the shared
    /// dictionary, so Disconnect closes only the handle and leaves the context alive.
    /// </summary>
    class SCConnection
    {
        public ulong Context { get; set; }
        public long Handle { get; set; }
        public ProtocolCode Protocol { get; set; }
        public ReaderType Type { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The private constructor and GetInstance make every caller share one object, and with it the
    /// static context cache and lock.
    /// </summary>
    public class SCReaderLogic: INonFileSystemDevice, IRemovableStorageDevice, IDisposable
    {
        /// <summary>
        /// Serializes ReadBytes, WriteBytes, GetConnectedDevices and GetMediaStatus against one
        /// another, so their connects, transactions and uses of the context cache do not
        /// interleave. It is separate from _lockObject, which guards only instance creation.
        /// </summary>
        private static object lockObject = new object();
        private static SCReaderLogic _instance = null;
        private static object _lockObject = new object();

        /// <summary>
        /// Dictionary key for the system-scope context used to list readers, kept apart from the
        /// user-scope contexts stored under reader names.
        /// </summary>
        private const string NO_READER_SPECIFIED = "NO_READER_SPECIFIED";
        /// <summary>
        /// Maps a reader name to the context established for it; static, so shared by all callers.
        /// An entry is removed when a call reports its context dropped, and all are released by
        /// Dispose.
        /// </summary>
        private static Dictionary<string, ulong> contextList = new Dictionary<string, ulong>();
        /// <summary>
        /// Chooses between the WinSCard overloads taking 64-bit handles and those taking 32-bit
        /// ones, which need the stored long and ulong values cast down.
        /// </summary>
        private bool is64Bit;

        private SCReaderLogic()
        {
            is64Bit = (IntPtr.Size == 8);
        }

        /// <summary>
        /// Creates the instance on the first call under _lockObject, so two threads racing here
        /// still get the same object.
        /// </summary>
        public static SCReaderLogic GetInstance()
        {
            lock (_lockObject)
            {
                if (_instance == null)
                {
                    _instance = new SCReaderLogic();
                }
            }
            return _instance;
        }

        /// <summary>
        /// Reads numBytesToRead bytes starting at startAddress and returns them, or null when
        /// Connect fails. Any other failure, including a short read, is thrown wrapped in an
        /// exception naming the last WinSCard return code.
        /// </summary>
        public byte[] ReadBytes(DeviceDescriptor device, uint numBytesToRead, uint startAddress)
        {
            ErrorCode scardRetCode = ErrorCode.SCARD_S_SUCCESS;
            bool isReaderChanged = false;
            SCConnection scConn = null;
            // Sized up front; the loop fills it chunk by chunk at offset, so its length is what
            // the check after the loop compares against.
            byte[] data = new byte[numBytesToRead];

            lock (lockObject)
            {
                try
                {
                    // Connect reuses the context cached for this reader name; on failure scConn
                    // stays null, so the finally block does nothing.
                    scardRetCode = Connect(device.Name, ShareCode.SCARD_SHARE_SHARED, ProtocolCode.CIO_CARD, out scConn);
                    if (scardRetCode != ErrorCode.SCARD_S_SUCCESS)
                        return null;          

                    byte[] rCmd = new byte[4], readBuffer;
                    long offset = 0;
                    WinSCard.SCARD_IO_REQUEST scIORequest = new WinSCard.SCARD_IO_REQUEST()
                    {
                        dwProtocol = ProtocolCode.CIO_CARD,
                        cbPciLength = (uint)Marshal.SizeOf(typeof(WinSCard.SCARD_IO_REQUEST))
                    };
                    // The transaction spans all chunks so the reader sees the read as one unit;
                    // its return code is not checked, and the finally block ends it.
                    if (is64Bit)
                        WinSCard.SCardBeginTransaction(scConn.Handle);
                    else
                        WinSCard.SCardBeginTransaction((int)scConn.Handle);

                    while (numBytesToRead > 0 && !isReaderChanged)
                    {
                        byte byteCount;
                        // Chunks are at most 200 bytes so the count fits the one-byte length
                        // field. For 450 bytes the loop sends 200, 200 and then 50.
                        if (numBytesToRead > 200)
                            byteCount = 200;
                        else
                            byteCount = (byte)(numBytesToRead & 0xFF);

                        readBuffer = new byte[byteCount];
                        uint rBufferSize = byteCount;

                        // Command layout: a leading 0x01, the byte count, then the start address
                        // low byte first. Only the low 16 bits of the address are sent;
                        // startAddress 0x0100 with a 200-byte chunk gives 01 C8 00 01.
                        rCmd[0] = 0x01;
                        rCmd[1] = byteCount;
                        rCmd[2] = (byte)(startAddress & 0xFF);
                        rCmd[3] = (byte)((startAddress >> 8) & 0xFF);

                        // The reader type found in Connect picks the call: SCardTransmit for one
                        // type, SCardControl with a fixed control code for the other. Any other
                        // type throws, which the catch below wraps.
                        if (scConn.Type == ReaderType.READER_TYPE_EZTAGG)
                        {
                            if (is64Bit)
                                scardRetCode = WinSCard.SCardTransmit(scConn.Handle, scIORequest, rCmd, 4, scIORequest, readBuffer, ref rBufferSize);
                            else
                                scardRetCode = WinSCard.SCardTransmit((int)scConn.Handle, scIORequest, rCmd, 4, scIORequest, readBuffer, ref rBufferSize);
                        }
                        else if (scConn.Type == ReaderType.READER_TYPE_SPRINGER_MICROSD)
                        {
                            if (is64Bit)
                                scardRetCode = WinSCard.SCardControl(scConn.Handle, 0x31001C, rCmd, 4, readBuffer, byteCount, out rBufferSize);
                            else
                                scardRetCode = WinSCard.SCardControl((int)scConn.Handle, 0x31001C, rCmd, 4, readBuffer, byteCount, out rBufferSize);

                            // A failed control call stops the loop. The check below leaves its
                            // chunk uncounted, so the length check after the loop fails the read.
                            if (scardRetCode != ErrorCode.SCARD_S_SUCCESS)
                            {
                                // Stop reading once the reader reports an error.
                                isReaderChanged = true;
                            }
                        }
                        else
                        {
                            throw new Exception("Invalid reader type: " + scConn.Type);
                        }

                        // A failed or short chunk ends the read uncopied, so the length check
                        // below fails it.
                        if (scardRetCode != ErrorCode.SCARD_S_SUCCESS || rBufferSize < byteCount)
                            break;

                        // ConstrainedCopy copies the whole chunk or nothing. The count then
                        // shrinks while address and offset grow by the same amount, so the next
                        // command targets the following chunk.
                        Array.ConstrainedCopy(readBuffer, 0, data, (int)offset, byteCount);
                        numBytesToRead -= byteCount;
                        startAddress += byteCount;
                        offset += byteCount;
                    }

                    // Reached after a break too, so a failed or short chunk leaves offset below
                    // data.Length. The message reports the bytes still unread, not the total asked
                    // for.
                    if (offset != data.Length)
                        throw new Exception(string.Format("Could not read {0}bytes", numBytesToRead));
                }

                catch (Exception ex)
                {
                    // Wraps every failure, including the length check above, so callers see one
                    // message carrying the last return code with the first cause as inner
                    // exception.
                    string msg;
                    msg = string.Format("ReadNBytes error: {0}", scardRetCode.ToString());
                    throw new Exception(msg, ex);
                }

                finally
                {
                    // scConn is set only after a successful connect, so no handle or transaction
                    // exists when it is null. A Disconnect failure throws from here.
                    if (scConn != null)
                    {
                        if (is64Bit)
                            WinSCard.SCardEndTransaction(scConn.Handle, (uint)CardDisposition.CARD_LEAVE);
                        else
                            WinSCard.SCardEndTransaction((int)scConn.Handle, (uint)CardDisposition.CARD_LEAVE);
                        Disconnect(scConn, FinishCode.SCARD_LEAVE_CARD);
                    }
                }

                // Reached only when every chunk was read; failures leave through the throw above
                // or the early null return.
                return data;
            }
        }

        /// <summary>
        /// Writes numBytesToWrite bytes from buffer to the card starting at startAddress. Returns
        /// false if Connect fails or a chunk reports an error; exceptions, such as an unknown
        /// reader type or a buffer shorter than the count, are rethrown wrapped with the last
        /// return code.
        /// </summary>
        public bool WriteBytes(DeviceDescriptor device, uint numBytesToWrite, uint startAddress, byte[] buffer)
        {
            ErrorCode scardRetCode = ErrorCode.SCARD_S_SUCCESS;
            SCConnection scConn = null;
            byte[] wBuffer;
            // Receives the reader's response to each chunk; its content is never read, only the
            // return code counts.
            byte[] rBuffer = new byte[10];
            uint rBufferSize;

            lock (lockObject)
            {
                try
                {
                    scardRetCode = Connect(device.Name, ShareCode.SCARD_SHARE_SHARED, ProtocolCode.CIO_CARD, out scConn);
                    if (scardRetCode != ErrorCode.SCARD_S_SUCCESS)
                        return false;          

                    WinSCard.SCARD_IO_REQUEST ci = new WinSCard.SCARD_IO_REQUEST()
                    {
                        dwProtocol = ProtocolCode.CIO_CARD,
                        cbPciLength = (uint)Marshal.SizeOf(typeof(WinSCard.SCARD_IO_REQUEST))
                    };

                    int offset = 0;

                    if (is64Bit)
                        WinSCard.SCardBeginTransaction(scConn.Handle);
                    else
                        WinSCard.SCardBeginTransaction((int)scConn.Handle);

                    while (numBytesToWrite > 0)
                    {

                        // 68 bytes hold four header bytes plus up to 64 data bytes; only byteCount
                        // + 4 of them are sent.
                        wBuffer = new byte[68];
                        // Set for each chunk, since a response shrinks it.
                        rBufferSize = 10;
                        byte byteCount;
                        // Chunks are at most 64 bytes. Writing 150 bytes from address 0x0010 sends
                        // 64 at 0x0010, 64 at 0x0050 and 22 at 0x0090.
                        if (numBytesToWrite > 64)
                            byteCount = 64;
                        else
                            byteCount = (byte)numBytesToWrite;

                        // Same header as ReadBytes: a leading 0x01, the count, then the address
                        // low byte first, truncated to 16 bits.
                        wBuffer[0] = 0x01;
                        wBuffer[1] = byteCount;
                        wBuffer[2] = (byte)(startAddress & 0xFF);
                        wBuffer[3] = (byte)((startAddress >> 8) & 0xFF);
                        // Takes this chunk's bytes from buffer at offset, which advances in step
                        // with startAddress.
                        Array.ConstrainedCopy(buffer, offset, wBuffer, 4, byteCount);

                        // As in ReadBytes, the reader type picks SCardTransmit or SCardControl;
                        // here the control call is given an output size of zero.
                        if (scConn.Type == ReaderType.READER_TYPE_EZTAGG)
                        {
                            if (is64Bit)
                                scardRetCode = WinSCard.SCardTransmit(scConn.Handle, ci, wBuffer, (uint)(byteCount + 4), ci, rBuffer, ref rBufferSize);
                            else
                                scardRetCode = WinSCard.SCardTransmit((int)scConn.Handle, ci, wBuffer, (uint)(byteCount + 4), ci, rBuffer, ref rBufferSize);
                        }
                        else if (scConn.Type == ReaderType.READER_TYPE_SPRINGER_MICROSD)
                        {
                            if (is64Bit)
                                scardRetCode = WinSCard.SCardControl(scConn.Handle, 0x31001C, wBuffer, (uint)(byteCount + 4), rBuffer, 0, out rBufferSize);
                            else
                                scardRetCode = WinSCard.SCardControl((int)scConn.Handle, 0x31001C, wBuffer, (uint)(byteCount + 4), rBuffer, 0, out rBufferSize);
                        }
                        else
                        {
                            throw new Exception("Invalid reader type: " + scConn.Type);
                        }

                        // A failed chunk stops the write, so the result below reports it.
                        if (scardRetCode != ErrorCode.SCARD_S_SUCCESS)
                            break;

                        numBytesToWrite -= byteCount;
                        startAddress += byteCount;
                        offset += byteCount;
                    }
                }

                catch (Exception ex)
                {
                    string msg;
                    msg = string.Format("WriteNBytes error: {0}", scardRetCode.ToString());
                    throw new Exception(msg, ex);
                }

                finally
                {
                    // As in ReadBytes, the transaction is ended and the handle closed whenever
                    // Connect succeeded, even after an exception.
                    if (scConn != null)
                    {
                        if (is64Bit)
                            WinSCard.SCardEndTransaction(scConn.Handle, (uint)CardDisposition.CARD_LEAVE);
                        else
                            WinSCard.SCardEndTransaction((int)scConn.Handle, (uint)CardDisposition.CARD_LEAVE);
                        Disconnect(scConn, FinishCode.SCARD_LEAVE_CARD);
                    }
                }

                // The first failed chunk ends the loop, so any failure gives false.
                return (scardRetCode == ErrorCode.SCARD_S_SUCCESS);
            }
        }

        /// <summary>
        /// Lists every reader the smart card service reports as a USB device without a file system.
        /// An error is logged, and if it comes from fetching the names the list is returned empty.
        /// </summary>
        public List<DeviceDescriptor> GetConnectedDevices()
        {
            List<DeviceDescriptor> identifiedReaders = new List<DeviceDescriptor>();
            lock (lockObject)
            {
                try
                {
                    //get all avaliable readers in the system
                    List<string> readers = ListAllAvaliableReaders();
                    foreach (string readerName in readers)
                    {
                        DeviceDescriptor desc = new DeviceDescriptor();
                        desc.DeviceType = MCTransportTypes.TRANSPORT_TYPE_USB;
                        desc.Name = readerName;
                        desc.HasFileSystem = false;
                        identifiedReaders.Add(desc);
                    }
                }
                catch (Exception ex)
                {
                    Log.LogWarn("GetConnectedDevices()" + ex.Message, ex, ex.GetType());
                }
            }

            return identifiedReaders;
        }

        /// <summary>
        /// Reports whether a card is in the named reader. Exceptions from Disconnect are not caught
        /// here and reach the caller.
        /// </summary>
        public DeviceStatus GetMediaStatus(DeviceDescriptor device)
        {
            ErrorCode scardRetCode = ErrorCode.SCARD_S_SUCCESS;
            DeviceStatus status = DeviceStatus.Unknown;
            SCConnection connection = null;

            lock (lockObject)
            {
                try
                {
                    scardRetCode = Connect(device.Name, ShareCode.SCARD_SHARE_SHARED, ProtocolCode.CIO_CARD, out connection);
                    // A connect failing with this one code is read as no card. Any other failure
                    // leaves connection null, and GetReaderState then returns Unknown.
                    if ((int)scardRetCode == (int)-2146434967)
                    {
                        status = DeviceStatus.Absent;
                    }
                    else
                    {
                        status = GetReaderState(connection);
                    }
                }
                finally
                {
                    // Runs even when GetReaderState fails, so the handle opened by a successful
                    // connect is closed.
                    if (connection != null)
                        Disconnect(connection, FinishCode.SCARD_LEAVE_CARD);
                }
            }

            return status;

        }

        #region helper_methods

        /// <summary>
        /// Check the smart card service is running or not. If the smart card service is not running, establish context will be failed.
        /// </summary>
        private bool IsSCServiceAvaiable()
        {
            bool isServiceRuning = false;

            //Get all services in the system
            ServiceController[] serviceControlers;
            try
            {
                serviceControlers = ServiceController.GetServices();

                // Looks for the service named "scardsvr", ignoring case; the first match decides
                // and ends the search. If it is missing, stopped or GetServices throws, the result
                // stays false and a warning is logged. Connect and ListAllAvaliableReaders call
                // this first, so each of them queries the service list.
                foreach (ServiceController controller in serviceControlers)
                {
                    if (string.Compare(controller.ServiceName, "scardsvr", true) == 0)
                    {
                        if (controller.Status == ServiceControllerStatus.Running)
                            isServiceRuning = true;
                        else
                            Log.LogWarn("IsSCServiceAvaiable : Smart Card service is not running.", GetType());
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.LogWarn("IsSCServiceAvaiable()" + ex.Message, ex, ex.GetType());
            }

            if (!isServiceRuning)
            {
                Log.LogWarn("IsSCServiceAvaiable() : Please make sure smart card service is up and running", GetType());
            }

            return isServiceRuning;
        }

        /// <summary>
        /// Establishes a new context at the given scope and returns it widened to ulong, throwing
        /// on any error. Connect asks for user scope per reader and ListAllAvaliableReaders for
        /// system scope; both store the result in contextList.
        /// </summary>
        private ulong EstablishContext(ScopeCode scope)
        {
            ulong hContext;
            ErrorCode scardRetCode;
            if (is64Bit)
            {
                scardRetCode = WinSCard.SCardEstablishContext(scope, IntPtr.Zero, IntPtr.Zero, out hContext);
            }
            else
            {
                uint hContext32;
                scardRetCode = WinSCard.SCardEstablishContext(scope, IntPtr.Zero, IntPtr.Zero, out hContext32);
                // The 32-bit handle is widened here and cast back down wherever it is passed to
                // the 32-bit overloads.
                hContext = hContext32; 
            }

            if (scardRetCode != ErrorCode.SCARD_S_SUCCESS)
            {
                string msg;
                msg = string.Format("SCardEstablishContext error: {0}", scardRetCode.ToString());
                throw new Exception(msg);
            }

            return hContext;
        }

        /// <summary>
        /// Releases one context; a failure is logged and returned as false rather than thrown, so
        /// Dispose carries on with the remaining contexts.
        /// </summary>
        private bool ReleaseContext(ulong context)
        {
            ErrorCode scardRetCode;
            if (is64Bit)
            {
                scardRetCode = WinSCard.SCardReleaseContext(context);
            }
            else
            {
                scardRetCode = WinSCard.SCardReleaseContext((uint)context);
            }

            if (scardRetCode != ErrorCode.SCARD_S_SUCCESS)
            {
                string msg;
                msg = string.Format("SCardReleaseContext error: {0}", scardRetCode.ToString());
                Log.LogWarn(msg, GetType());
            }

            return (scardRetCode == ErrorCode.SCARD_S_SUCCESS);
        }

        /// <summary>
        /// Connects to readerName and fills connection only on success; on every failure connection
        /// stays null and an error code is returned instead of thrown. Exceptions, such as a failed
        /// EstablishContext, are written to the event log and turned into the code noted in the
        /// catch.
        /// </summary>
        private ErrorCode Connect(string readerName, ShareCode shareMode, ProtocolCode preferredProtocols, out SCConnection connection)
        {
            ErrorCode scardRetCode = ErrorCode.SCARD_S_SUCCESS;
            connection = null;
            try
            {
                if (!IsSCServiceAvaiable())
                {
                    //0x8010001D
                    return (ErrorCode)(-2146435043);
                }

                ulong context = 0;
                // One context is cached per reader name and reused on later connects. Only Dispose
                // releases them; one that the smart card service dropped is forgotten below.
                if (contextList.ContainsKey(readerName))
                {
                    context = contextList[readerName];
                }
                else
                {
                    context = EstablishContext(ScopeCode.SCARD_SCOPE_USER);
                    contextList.Add(readerName, context);
                }
                // The protocol the reader actually agreed, which may differ from
                // preferredProtocols, is kept on the connection.
                ProtocolCode activeProtocol = ProtocolCode.CIO_UNDEFINED;
                long cardHandle;
                if (is64Bit)
                    scardRetCode = WinSCard.SCardConnect(context, readerName, shareMode, preferredProtocols, out cardHandle, out activeProtocol);
                else
                {
                    int tmpHandle;
                    scardRetCode = WinSCard.SCardConnect((uint)context, readerName, shareMode, preferredProtocols, out tmpHandle, out activeProtocol);
                    cardHandle = tmpHandle;
                }
                if (scardRetCode != ErrorCode.SCARD_S_SUCCESS)
                {
                    // The next connect then establishes a new context.
                    if (IsContextDropped(scardRetCode))
                        contextList.Remove(readerName);
                    return scardRetCode;
                }

                connection = new SCConnection();
                connection.Protocol = activeProtocol;
                connection.Handle = cardHandle;
                connection.Context = context;
                // The reader type is read from the new card handle; it decides how ReadBytes and
                // WriteBytes send their commands.
                connection.Type = GetReaderType(connection.Handle, readerName);
                connection.Name = readerName;

                return scardRetCode;
            }
            catch (Exception ex)
            {
                // Logging is best effort: a failure to write the event log is swallowed so Connect
                // still returns its code.
                try
                {
                    EventLog eventLog = new EventLog();
                    eventLog.Source = "MediaController";
                    eventLog.WriteEntry(ex.ToString(), EventLogEntryType.Information);
                }
                catch { }
                //0x8010001F
                return (ErrorCode)(-2146435041);
            }
        }

        /// <summary>
        /// True for the codes a cached context gives once the smart card service has dropped it.
        /// </summary>
        private static bool IsContextDropped(ErrorCode scardRetCode)
        {
            //0x80100003 or 0x8010001E
            return (int)scardRetCode == (int)-2146435069 || (int)scardRetCode == (int)-2146435042;
        }

        /// <summary>
        /// Closes only the card handle; the context stays cached for the next Connect. A handle of
        /// zero skips the call, and a nonzero return code throws.
        /// </summary>
        private ErrorCode Disconnect(SCConnection connection, FinishCode disposition)
        {
            ErrorCode scardRetCode = ErrorCode.SCARD_S_SUCCESS;

            if (connection.Handle != 0)
            {
                if (is64Bit)
                    scardRetCode = WinSCard.SCardDisconnect(connection.Handle, disposition);
                else
                    scardRetCode = WinSCard.SCardDisconnect((int)connection.Handle, disposition);

                if (scardRetCode != ErrorCode.SCARD_S_SUCCESS)
                {
                    string msg;
                    msg = string.Format("SCardDisconnect error: {0}", scardRetCode.ToString());
                    throw new Exception(msg);
                }
            }

            return scardRetCode;
        }

        /// <summary>
        /// Maps state bits to a status. PRESENT is tested first, so a state with both bits gives
        /// Present; a state with neither gives Unknown.
        /// </summary>
        private DeviceStatus ProcessStateCodes(StateCode codes)
        {
            DeviceStatus status = DeviceStatus.Unknown;

            if ((codes & StateCode.SCARD_STATE_PRESENT) != (StateCode)0)
            {
                status = DeviceStatus.Present;
            }
            else if ((codes & StateCode.SCARD_STATE_EMPTY) != (StateCode)0)
            {
                status = DeviceStatus.Absent;
            }

            return status;
        }

        /// <summary>
        /// Asks for the reader's current state by passing UNKNOWN as the known state, with a 1000
        /// ms timeout. The return code of SCardGetStatusChange is not checked, and any exception or
        /// a null connection yields Unknown.
        /// </summary>
        private DeviceStatus GetReaderState(SCConnection connection)
        {
            DeviceStatus status = DeviceStatus.Unknown;

            if (connection != null)
            {
                try
                {
                    // A one-element array, since the call takes an array of reader states and a
                    // count; only dwEventState is read back.
                    WinSCard.SCARD_READERSTATE[] state = new WinSCard.SCARD_READERSTATE[1];
                    state[0].szReader = connection.Name;
                    state[0].dwCurrentState = StateCode.SCARD_STATE_UNKNOWN;
                    if (is64Bit)
                        WinSCard.SCardGetStatusChange(connection.Context, (uint)1000, state, 1);
                    else
                        WinSCard.SCardGetStatusChange((uint)connection.Context, (uint)1000, state, 1);

                    status = ProcessStateCodes(state[0].dwEventState);
                }
                catch (Exception)
                {
                    
                }
            }
            return status;
        }

        /// <summary>
        /// Reads a reader attribute from the card handle and takes its upper 16 bits as the type; a
        /// value of 0x00030000 gives type 3. If the call fails the type stays READER_TYPE_UNKNOW,
        /// which ReadBytes and WriteBytes reject by throwing.
        /// </summary>
        private ReaderType GetReaderType(long cardHandle, string readerName)
        {
            ReaderType type = ReaderType.READER_TYPE_UNKNOW;
            IntPtr attr = IntPtr.Zero;
            uint attrLen = 4;
            ErrorCode retCode;

            if (is64Bit)
                retCode = WinSCard.SCardGetAttrib(cardHandle, 0x20110, ref attr, out attrLen);
            else
                retCode = WinSCard.SCardGetAttrib((int)cardHandle, 0x20110, ref attr, out attrLen);

            if (retCode == ErrorCode.SCARD_S_SUCCESS)
            {
                type = (ReaderType)(attr.ToInt32() >> 16);
            }

            return type;
        }

        /// <summary>
        /// Returns the reader names, or an empty list when the service is not running.
        /// SCardListReaders is called twice: first with no buffer to get the needed length, then
        /// with a buffer of that length to fill.
        /// </summary>
        private List<string> ListAllAvaliableReaders()
        {
            if (!IsSCServiceAvaiable())
            {
                return new List<string>(); ;
            }
            uint readerLen = 0;
            ulong hContext;
            // The listing context is cached under its own key and reused like the per-reader ones.
            if (contextList.ContainsKey(NO_READER_SPECIFIED))
            {
                hContext = contextList[NO_READER_SPECIFIED];
            }
            else
            {
                hContext = EstablishContext(ScopeCode.SCARD_SCOPE_SYSTEM);
                contextList.Add(NO_READER_SPECIFIED, hContext);
            }

            ErrorCode scardRetCode;
            if (is64Bit)
                scardRetCode = WinSCard.SCardListReaders(hContext, null, null, ref readerLen);
            else
                scardRetCode = WinSCard.SCardListReaders((uint)hContext, null, null, ref readerLen);

            // As in Connect, the next call then establishes a new context.
            if (IsContextDropped(scardRetCode))
                contextList.Remove(NO_READER_SPECIFIED);

            // The buffer receives the names as a list of NUL-terminated strings ending in an extra
            // NUL, decoded below as ASCII.
            byte[] byteReader = new byte[readerLen];

            if (is64Bit)
                WinSCard.SCardListReaders(hContext, null, byteReader, ref readerLen);
            else
                WinSCard.SCardListReaders((uint)hContext, null, byteReader, ref readerLen);

            string sReaders = Encoding.ASCII.GetString(byteReader);
            char[] delimiter = { '\0' };
            // Splitting on NUL and dropping empty entries removes the terminators; "A\0B\0\0"
            // gives A and B.
            string[] sReadersList = sReaders.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
            List<string> readerList = new List<string>(sReadersList);

            return readerList;
        }

        #endregion

        /// <summary>
        /// Releases every cached nonzero context and empties the cache, so a later Connect or
        /// listing establishes fresh ones. The cache is static and the object a singleton, so this
        /// affects every caller.
        /// </summary>
        public void Dispose()
        {
            foreach (ulong i in contextList.Values)
            {
                if (i != 0)
                    ReleaseContext(i);
            }
            contextList.Clear();
        }


    }
}
