using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using Microsoft.SqlServer.Server;

namespace Solmetix.Utilities
{
    /// <summary> It is a generic thread safe singleton stored in the session
    /// and the invokation is like
    /// object Instance = SessionSingleton&lt;type&gt;.Instance;
    /// Supports the parameterless constructor
    ///
    /// </summary>
    public static class SessionSingleton<T>
        where T : new()
    {
        /// <summary>
        /// One lock per T, shared by every session, so first creation is serialised across all
        /// visitors.
        /// </summary>
        private static object _lock = new object();

        /// <summary>
        /// The key holds the full type name, so each T gets its own session slot.
        /// </summary>
        private static readonly string INSTANCE_SESSION_KEY =
            "SessionSingleton<" + typeof(T).FullName + ">.Instance";


        public static T Instance
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null)
                {
                    throw new InvalidOperationException("Session singletons must have a current HTTP context");
                }
                return GetOrCreateInstance(context);
            }
        }

        /// <summary>
        /// Returns false with default(T) when there is no current context or no session, where
        /// Instance throws instead.
        /// </summary>
        public static bool TryGetOrCreateInstance(out T instance)
        {
            return TryGetOrCreateInstance(HttpContext.Current, out instance);
        }


        private static bool TryGetOrCreateInstance(HttpContext context, out T instance)
        {
            if (context != null)
            {
                return TryGetOrCreateInstance(context.Session, out instance);
            }
            instance = default(T);
            return false;
        }

        private static bool TryGetOrCreateInstance(HttpSessionState session, out T instance)
        {
            if (session != null)
            {
                instance = GetOrCreateInstance(session);
                return true;
            }
            instance = default(T);
            return false;
        }

        private static T GetOrCreateInstance(HttpContext context)
        {
            HttpSessionState session = context.Session;
            if (session == null)
            {
                throw new InvalidOperationException("Session singletons must have a current HTTP context");
            }
            return GetOrCreateInstance(session);
        }

        private static T GetOrCreateInstance(HttpSessionState session)
        {
            // Read as object, since a missing entry is null and cannot be cast to a value type.
            object instance = session[INSTANCE_SESSION_KEY];
            if (instance == null)
            {
                lock (_lock)
                {
                    // Read again under the lock, since another request in the same session may
                    // have stored an instance between the first read and taking the lock.
                    instance = session[INSTANCE_SESSION_KEY];
                    if (instance == null)
                    {
                        // For reference types a new T is created; for value types the default
                        // value is stored as is.
                        T newInstance = default(T) == null ? new T() : default(T);
                        instance = newInstance;
                        session[INSTANCE_SESSION_KEY] = instance;
                    }
                }
            }
            return (T)instance;
        }
    }





    /// <summary>
    /// Uses the request's Items while an HTTP context exists, else the call context. A value set in
    /// one mode is not seen in the other, so set and get must run under the same mode.
    /// </summary>
    public sealed class ThreadStorage
    {
        public static Object GetData(string name)
        {
            if (HttpContext.Current != null)
                return HttpContext.Current.Items[name];
            else
                return CallContext.GetData(name);
        }
        public static void SetData(string name, Object value)
        {
            if (HttpContext.Current != null)
                HttpContext.Current.Items[name] = value;
            else
                CallContext.SetData(name, value);
        }

        public static void FreeData(string name)
        {
            if (HttpContext.Current != null)
                HttpContext.Current.Items.Remove(name);
            else
                CallContext.FreeNamedDataSlot(name);
        }
    }




    /// <summary>
    /// A quantizer ideal when the palette to dither with is known
    /// </summary>
    public class PaletteQuantizer : Quantizer
    {
        private Hashtable _colorMap;
        private Color[] _colors;

        /// <summary>
        /// Construct the quantizer
        /// </summary>
        /// <param name="palette">The color palette to quantize to</param>
        /// <remarks>
        /// If the colour palette has any transparency, the first transparent
        /// colour found will be the one set for transparency in the final image
        /// </remarks>
        public PaletteQuantizer(Color[] palette) : base(true)
        {
            _colorMap = new Hashtable();
            // The palette is copied, so later changes to the caller's array do not alter the
            // mapping.
            _colors = new Color[palette.GetLength(0)];
            palette.CopyTo(_colors, 0);
        }

        /// <summary>
        /// Process the pixel in the first pass of the algorithm
        /// </summary>
        /// <param name="pixel">The pixel to quantize</param>
        /// <returns>The quantized value</returns>
        /// <remarks>
        /// We need to override this method because if
        /// the ditherer tries to dither transparency then it can
        /// produce poor quality results. Since we know the palette
        /// we can choose a colour from it that is closest to the
        /// one being dithered.
        /// </remarks>
        protected override unsafe byte QuantizePixel(Quantizer.Color32* pixel)
        {
            byte colorIndex = 0;
            // The cache key is the full ARGB value, so the same RGB with different alpha is cached
            // separately.
            int colorHash = pixel->ARGB;

            // Check if the color is in the lookup table
            if (_colorMap.ContainsKey(colorHash))
                colorIndex = (byte)_colorMap[colorHash];
            else
            {
                // Not found - loop through the palette and find the nearest match.
                // Firstly check for alpha values of zero, since there may be more than one
                // and we will need to find the first one
                if (pixel->Alpha == 0)
                {
                    // A transparent pixel takes the first palette entry with alpha zero. If there
                    // is none, index 0 is kept.
                    for (int index = 0; index < _colors.Length; index++)
                    {
                        if (_colors[index].A == 0)
                        {
                            colorIndex = (byte)index;
                            break;
                        }
                    }
                }
                else
                {
                    // Squared RGB distance with alpha ignored. For a pixel (10,20,30) and an entry
                    // (13,16,30) it is 9+16+0=25. The maximum, 3*255*255=195075, fits an int.
                    int leastDistance = int.MaxValue;
                    int red = pixel->Red;
                    int green = pixel->Green;
                    int blue = pixel->Blue;

                    // Loop through the entire palette, looking for the closest color match
                    for (int index = 0; index < _colors.Length; index++)
                    {
                        Color paletteColor = _colors[index];

                        int redDistance = paletteColor.R - red;
                        int greenDistance = paletteColor.G - green;
                        int blueDistance = paletteColor.B - blue;

                        int distance = (redDistance * redDistance) +
                            (greenDistance * greenDistance) +
                            (blueDistance * blueDistance);

                        // Strict comparison, so on a tie the earlier palette index wins.
                        if (distance < leastDistance)
                        {
                            colorIndex = (byte)index;
                            leastDistance = distance;

                            // And if it's an exact match, exit the loop
                            if (distance == 0)
                                break;
                        }
                    }
                }
                // Now I have the color, pop it into the hashtable for next time
                _colorMap.Add(colorHash, colorIndex);
            }

            return colorIndex;
        }

        /// <summary>
        /// Retrieve the palette for the quantized image
        /// </summary>
        /// <param name="palette">Any old palette, this is overrwritten</param>
        /// <returns>The new color palette</returns>
        protected override ColorPalette GetPalette(ColorPalette palette)
        {
            // Entries are written in palette order, matching the indices returned by
            // QuantizePixel. The given palette must have at least as many entries as _colors.
            for (int index = 0; index < _colors.Length; index++)
                palette.Entries[index] = _colors[index];

            return palette;
        }
    }
}
