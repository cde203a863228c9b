/*
 * Unit tests for three utilities: a quantizer that maps a 32-bit ARGB bitmap onto a fixed palette
 * as an 8-bit indexed image, a per-session singleton, and a key/value store that uses the current
 * request when one is set and call-context data otherwise. The web tests build HttpContext objects
 * through NewContext and assign them to HttpContext.Current, which the utilities read. Dispose
 * clears it after every test so no context carries into the next.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.SessionState;
using Solmetix.Logger;
using Solmetix.Utilities;
using Xunit;

namespace Solmetix.Tests
{
    public class UtilitiesTests : IDisposable
    {
        /// <summary>
        /// Empty reference type used as the singleton's type argument, so Assert.Same and NotSame
        /// can compare instances by identity.
        /// </summary>
        public class Basket
        {
        }

        /// <summary>
        /// System.Web puts its own configuration system in place once it is used, so Log reads
        /// this AppDomain's settings first.
        /// </summary>
        public UtilitiesTests()
        {
            Assert.NotNull(Log.FullyQualifiedLogFileName);
        }

        /// <summary>
        /// A request's context, with a session when sessionId is given, as the ASP.NET host builds it.
        /// </summary>
        private static HttpContext NewContext(string sessionId)
        {
            // Every call builds fresh request, response and session item objects, so two contexts
            // never share stored values; that gives each session below its own singleton.
            HttpContext context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            // A null sessionId leaves the context with no session, as the failure test and the
            // ThreadStorage test need.
            if (sessionId != null)
            {
                SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(sessionId, new SessionStateItemCollection(),
                    new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            }
            return context;
        }

        public void Dispose()
        {
            // xUnit calls Dispose after each test; SessionSingletonNeedsAContextWithASession
            // relies on starting with no current context.
            HttpContext.Current = null;
        }

        [Fact]
        public void PaletteQuantizerMapsEachPixelToTheNearestPaletteColour()
        {
            Color[] palette =
            {
                Color.FromArgb(255, 10, 10, 10), Color.FromArgb(0, 1, 2, 3), Color.FromArgb(255, 12, 10, 10),
                Color.FromArgb(255, 255, 0, 0), Color.FromArgb(0, 4, 5, 6), Color.FromArgb(255, 0, 0, 255)
            };
            Color[,] pixels =
            {
                { Color.FromArgb(255, 255, 0, 0), Color.FromArgb(255, 11, 10, 10), Color.FromArgb(255, 200, 30, 40) },
                { Color.FromArgb(0, 0, 0, 0), Color.FromArgb(255, 20, 20, 200), Color.FromArgb(255, 12, 10, 11) }
            };
            // (11,10,10) is one step from both index 0 and index 2, and 0 is expected, so a tie
            // goes to the earlier entry. (12,10,11) is nearer index 2. The fully transparent pixel
            // maps to the alpha-0 entry at index 1.
            byte[,] expected = { { 3, 0, 3 }, { 1, 5, 2 } };

            using (Bitmap source = new Bitmap(3, 2, PixelFormat.Format32bppArgb))
            {
                for (int y = 0; y < 2; y++)
                    for (int x = 0; x < 3; x++)
                        source.SetPixel(x, y, pixels[y, x]);

                using (Bitmap result = new PaletteQuantizer(palette).Quantize(source))
                {
                    Assert.Equal(PixelFormat.Format8bppIndexed, result.PixelFormat);
                    Assert.Equal(source.Size, result.Size);
                    // An 8bpp palette can hold more entries than were supplied, so only the first
                    // palette.Length are compared, by ARGB value and in order.
                    Assert.Equal(palette.Select(c => c.ToArgb()), result.Palette.Entries.Take(palette.Length).Select(c => c.ToArgb()));

                    BitmapData data = result.LockBits(new Rectangle(0, 0, 3, 2), ImageLockMode.ReadOnly, PixelFormat.Format8bppIndexed);
                    byte[,] indices = new byte[2, 3];
                    for (int y = 0; y < 2; y++)
                    {
                        byte[] row = new byte[3];
                        // Indexed rows can be padded, so each row starts at Scan0 plus y times
                        // Stride rather than y times the width.
                        Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, 3);
                        for (int x = 0; x < 3; x++)
                            indices[y, x] = row[x];
                    }
                    // Unlocked before the assertion, so a failing comparison does not skip the
                    // unlock.
                    result.UnlockBits(data);
                    Assert.Equal(expected, indices);
                }
            }
        }

        [Fact]
        public void SessionSingletonGivesOneInstanceASession()
        {
            HttpContext.Current = NewContext("first");
            Basket first = SessionSingleton<Basket>.Instance;
            Assert.Same(first, SessionSingleton<Basket>.Instance);
            // The test expects the int instance to be 0.
            Assert.Equal(0, SessionSingleton<int>.Instance);

            HttpContext.Current = NewContext("second");
            Basket second;
            // The second context has its own session, so the try form must create a new instance
            // and report success.
            Assert.True(SessionSingleton<Basket>.TryGetOrCreateInstance(out second));
            Assert.NotNull(second);
            Assert.NotSame(first, second);
            // Instance then returns the object the try form stored.
            Assert.Same(second, SessionSingleton<Basket>.Instance);
        }

        [Fact]
        public void SessionSingletonNeedsAContextWithASession()
        {
            Basket instance;
            // With no current context, Instance throws, while the try form returns false with a
            // null out value.
            Assert.Throws<InvalidOperationException>(() => SessionSingleton<Basket>.Instance);
            Assert.False(SessionSingleton<Basket>.TryGetOrCreateInstance(out instance));
            Assert.Null(instance);

            // A context without a session fails the same way.
            HttpContext.Current = NewContext(null);
            Assert.Throws<InvalidOperationException>(() => SessionSingleton<Basket>.Instance);
            Assert.False(SessionSingleton<Basket>.TryGetOrCreateInstance(out instance));
            Assert.Null(instance);
        }

        [Fact]
        public void ThreadStorageKeepsRequestAndCallContextDataApart()
        {
            HttpContext context = NewContext(null);
            // No context is current yet, so this value goes to call-context data.
            ThreadStorage.SetData("cart", "call");

            HttpContext.Current = context;
            // With a context set, reads do not fall back to the call-context value.
            Assert.Null(ThreadStorage.GetData("cart"));
            ThreadStorage.SetData("cart", "request");
            Assert.Equal("request", context.Items["cart"]);

            HttpContext.Current = null;
            // Clearing the context brings the earlier call-context value back unchanged.
            Assert.Equal("call", ThreadStorage.GetData("cart"));
            ThreadStorage.FreeData("cart");
            Assert.Null(ThreadStorage.GetData("cart"));

            HttpContext.Current = context;
            Assert.Equal("request", ThreadStorage.GetData("cart"));
            ThreadStorage.FreeData("cart");
            // FreeData removes the key from Items rather than leaving it with a null value.
            Assert.False(context.Items.Contains("cart"));
        }
    }
}
