/*
 * Runs the libraries in a fixed order. The logger comes first, then the media controller over
 * every connected device, then the quantizer on a generated gradient, and last the session and
 * request helpers under a hand-built HttpContext. The log must be touched before System.Web, as
 * the comment in Main says. The communicator is disposed once the device loop ends, and nothing
 * after that uses it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Solmetix.Logger;
using Solmetix.MediaController.Common;
using Solmetix.MediaController.HardwareLogic;
using Solmetix.Utilities;

namespace LibraryExample
{
    /// <summary>
    /// Calls each library's main job once, on input it makes itself, and prints what came back.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Holds the count that the session singleton increments twice below; Items starts at 0.
        /// </summary>
        class Cart
        {
            public int Items;
        }

        static void Main()
        {
            // The log, first: System.Web, used below, puts its own configuration system in place.
            Log.LogInfo((object)"Example started", typeof(Program));
            // LogError here takes only a message and a type. The RTPException is constructed but
            // never thrown, so only its type name is printed beside the log path.
            Log.LogError("Example error line", typeof(Program));
            Exception built = new Solmetix.Exception.RTPException("Example exception");
            Console.WriteLine("Log file: {0} (it also holds the {1})", Log.FullyQualifiedLogFileName, built.GetType().Name);

            // Every device job below goes through this one communicator; it is disposed once,
            // after the loop.
            IMediaControllerCommunicator communicator = DirectCommunicator.GetInstance();
            foreach (DeviceDescriptor device in communicator.GetConnectedDevices())
            {
                DeviceStatus status = communicator.GetMediaStatus(device);
                Console.WriteLine("Device {0}: {1}", device, status);
                // The two status kinds split by device. Flash cards report the MediaDeviceStatus
                // values and take file jobs. Smart card readers report Present and take byte jobs.
                if (device.HasFileSystem && status == DeviceStatus.MediaDeviceStatusNoError)
                {
                    // The path is the device Name plus a file name, so it relies on Name ending
                    // with a separator, as the flash card tests show.
                    string path = device.Name + "example.txt";
                    communicator.WriteFile(device, path, Encoding.ASCII.GetBytes("Hello, card"));
                    Console.WriteLine("  read back {0}: {1}", path, Encoding.ASCII.GetString(communicator.ReadFile(device, path)));
                }
                else if (status == DeviceStatus.Present)
                {
                    // Writes 4 bytes starting at address 16, then reads the same 4 back. If the
                    // write held, BitConverter prints them as CA-FE-00-42.
                    communicator.WriteBytes(device, 4, 16, new byte[] { 0xCA, 0xFE, 0x00, 0x42 });
                    Console.WriteLine("  read back 4 bytes at 16: {0}", BitConverter.ToString(communicator.ReadBytes(device, 4, 16)));
                }
            }
            // Dispose comes from INonFileSystemDevice being IDisposable.
            communicator.Dispose();

            using (Bitmap image = new Bitmap(16, 16))
            {
                for (int y = 0; y < 16; y++)
                    for (int x = 0; x < 16; x++)
                        image.SetPixel(x, y, Color.FromArgb(x * 16, y * 16, 128));
                Color[] palette = { Color.Black, Color.White, Color.Red, Color.Lime, Color.Blue };
                // Quantize returns a Format8bppIndexed bitmap whose palette comes from the
                // quantizer's GetPalette.
                using (Bitmap quantized = new PaletteQuantizer(palette).Quantize(image))
                {
                    quantized.Save("quantized.png", ImageFormat.Png);
                    Console.WriteLine("Quantized 16x16 to {0} colours: {1}, saved as {2}", palette.Length, quantized.PixelFormat, Path.GetFullPath("quantized.png"));
                }
            }

            // An HTTP request with a session, as the ASP.NET host builds it.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            // Attaches an in-process session with a 20 minute timeout to HttpContext.Current,
            // where SessionSingleton is read below.
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("example", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // The printed count is 2 only if both reads of Instance return the same Cart.
            SessionSingleton<Cart>.Instance.Items++;
            SessionSingleton<Cart>.Instance.Items++;
            ThreadStorage.SetData("user", "example user");
            Console.WriteLine("Session cart: {0} items; request data: {1}", SessionSingleton<Cart>.Instance.Items, ThreadStorage.GetData("user"));
        }
    }
}
