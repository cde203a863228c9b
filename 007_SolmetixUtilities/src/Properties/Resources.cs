/*
 * Serves a fixed set of localized strings, each through a static property whose getter asks one
 * shared ResourceManager for the entry with the matching key. The manager is built on first use
 * from resources embedded in this class's own assembly under the base name
 * Solmetix.Utilities.Properties.Resources, and every later read reuses it. Every lookup passes the
 * same static culture field, so assigning Culture once changes the language of all later reads in
 * the process, while leaving it null defers to the reading thread's current UI culture. Keys fall
 * into groups by prefix: AddressFormat_ entries, including a Default one, Exception entries, a
 * full-name format and an NHS number message.
 */
namespace Solmetix.Utilities.Properties {
    /// <summary>
    /// This attribute names StronglyTypedResourceBuilder as the producer of the class. With the
    /// next two attributes it marks every member as generated, non-user code, so debuggers step
    /// over these getters by default and code analysis treats them as generated.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Holds the one ResourceManager that every getter uses. It starts null and is filled on
        /// the first read of the ResourceManager property. No code here sets it back to null, so
        /// after that first read it stays fixed for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every GetString call. It stays null until the Culture setter assigns
        /// it, and a null culture makes ResourceManager use the calling thread's CurrentUICulture
        /// at the moment of each lookup. Because the field is static, one assigned value applies to
        /// every thread at once rather than to each thread separately.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The suppression silences the analyzer rule about private code that is never called. The
        /// constructor is empty and the class has no instance fields, so an instance gives access
        /// to nothing beyond the static members below.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        /// Advanced browsability keeps this member out of IntelliSense lists when the editor hides
        /// advanced members. It can still be called directly, for example to look up a key that has
        /// no property of its own.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Lazy creation: the manager is built only on the first read. ReferenceEquals
                // compares references directly, so no == operator overload can affect this null
                // test.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the full name of the embedded resource, and the
                    // assembly is found through typeof(Resources). The string is not tied to the
                    // class's namespace by the compiler. If the two drift apart, for example after
                    // a rename, GetString throws MissingManifestResourceException once it finds no
                    // neutral resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Solmetix.Utilities.Properties.Resources", typeof(Resources).Assembly);
                    // Assignment goes through a local and takes no lock. If two threads make the
                    // first read at the same moment, each may build its own manager, and the one
                    // written last is kept. Both managers read the same base name from the same
                    // assembly, so either one returns the same strings.
                    resourceMan = temp;
                }
                // Every read after the first returns the cached manager without building a new
                // one. Each string getter below reaches the manager through this property, so
                // whichever getter runs first pays the cost of creating it.
                return resourceMan;
            }
        }

        /// <summary>
        /// Lets callers fix the lookup culture for all properties instead of relying on each
        /// thread's UI culture. Like ResourceManager, it is hidden from IntelliSense when advanced
        /// members are filtered.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns the stored field, which is null when nothing has been assigned. It does
                // not report the culture actually used for lookups, which in that case is the
                // thread's CurrentUICulture, so a caller needing the effective culture must handle
                // null itself.
                return resourceCulture;
            }
            set {
                // No check is made on the value. Assigning null hands control back to each
                // thread's UI culture. Any other value takes effect on the next GetString call
                // made by any thread.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Worked trace for any getter here: with Culture unset and the thread UI culture set to
        /// fr-FR, the first read builds the manager. The lookup then searches fr-FR, then fr, then
        /// the neutral resources, and returns the first value found for the key. It returns null if
        /// no level holds the key.
        /// </summary>
        internal static string AddressFormat_ABW {
            get {
                // The key is a string literal that is separate from the property name. Renaming
                // either one alone makes the getter look up a different key, and the compiler
                // cannot detect the mismatch.
                return ResourceManager.GetString("AddressFormat_ABW", resourceCulture);
            }
        }

        /// <summary>
        /// Nothing caches the returned string, so every read repeats the lookup. If Culture changes
        /// between two reads, the second read can return different text, while a string a caller
        /// already holds keeps the old text.
        /// </summary>
        internal static string AddressFormat_AFG {
            get {
                return ResourceManager.GetString("AddressFormat_AFG", resourceCulture);
            }
        }

        /// <summary>
        /// ResourceManager keeps the resource sets it has already loaded, so repeat reads of this
        /// and other keys in the same culture do not reload the resources. The lookup itself still
        /// runs on every access.
        /// </summary>
        internal static string AddressFormat_AGO {
            get {
                return ResourceManager.GetString("AddressFormat_AGO", resourceCulture);
            }
        }

        internal static string AddressFormat_AIA {
            get {
                return ResourceManager.GetString("AddressFormat_AIA", resourceCulture);
            }
        }

        /// <summary>
        /// GetString expects the stored entry to be text. If the entry under this key holds a value
        /// of another type, the call throws InvalidOperationException instead of returning it.
        /// </summary>
        internal static string AddressFormat_ALA {
            get {
                return ResourceManager.GetString("AddressFormat_ALA", resourceCulture);
            }
        }

        internal static string AddressFormat_ALB {
            get {
                return ResourceManager.GetString("AddressFormat_ALB", resourceCulture);
            }
        }

        internal static string AddressFormat_AND {
            get {
                return ResourceManager.GetString("AddressFormat_AND", resourceCulture);
            }
        }

        internal static string AddressFormat_ANT {
            get {
                return ResourceManager.GetString("AddressFormat_ANT", resourceCulture);
            }
        }

        /// <summary>
        /// A null result, meaning the key is absent in every culture searched, goes straight back
        /// to the caller. Nothing here falls back to AddressFormat_Default or any other entry.
        /// </summary>
        internal static string AddressFormat_ARE {
            get {
                return ResourceManager.GetString("AddressFormat_ARE", resourceCulture);
            }
        }

        internal static string AddressFormat_ARG {
            get {
                return ResourceManager.GetString("AddressFormat_ARG", resourceCulture);
            }
        }

        internal static string AddressFormat_ARM {
            get {
                return ResourceManager.GetString("AddressFormat_ARM", resourceCulture);
            }
        }

        internal static string AddressFormat_ASM {
            get {
                return ResourceManager.GetString("AddressFormat_ASM", resourceCulture);
            }
        }

        internal static string AddressFormat_ATG {
            get {
                return ResourceManager.GetString("AddressFormat_ATG", resourceCulture);
            }
        }

        /// <summary>
        /// Culture is read at the moment of each call. If Culture is set to es-ES just before this
        /// read, the search runs es-ES, then es, then the neutral resources, whatever the thread's
        /// own UI culture is.
        /// </summary>
        internal static string AddressFormat_AUS {
            get {
                return ResourceManager.GetString("AddressFormat_AUS", resourceCulture);
            }
        }

        internal static string AddressFormat_AUT {
            get {
                return ResourceManager.GetString("AddressFormat_AUT", resourceCulture);
            }
        }

        /// <summary>
        /// If the entry exists but holds an empty string, GetString returns that empty string, not
        /// null. Callers can therefore tell an empty entry apart from a missing key.
        /// </summary>
        internal static string AddressFormat_AZE {
            get {
                return ResourceManager.GetString("AddressFormat_AZE", resourceCulture);
            }
        }

        internal static string AddressFormat_BDI {
            get {
                return ResourceManager.GetString("AddressFormat_BDI", resourceCulture);
            }
        }

        internal static string AddressFormat_BEL {
            get {
                return ResourceManager.GetString("AddressFormat_BEL", resourceCulture);
            }
        }

        internal static string AddressFormat_BEN {
            get {
                return ResourceManager.GetString("AddressFormat_BEN", resourceCulture);
            }
        }

        internal static string AddressFormat_BFA {
            get {
                return ResourceManager.GetString("AddressFormat_BFA", resourceCulture);
            }
        }

        internal static string AddressFormat_BGD {
            get {
                return ResourceManager.GetString("AddressFormat_BGD", resourceCulture);
            }
        }

        internal static string AddressFormat_BGR {
            get {
                return ResourceManager.GetString("AddressFormat_BGR", resourceCulture);
            }
        }

        internal static string AddressFormat_BHR {
            get {
                return ResourceManager.GetString("AddressFormat_BHR", resourceCulture);
            }
        }

        internal static string AddressFormat_BHS {
            get {
                return ResourceManager.GetString("AddressFormat_BHS", resourceCulture);
            }
        }

        internal static string AddressFormat_BIH {
            get {
                return ResourceManager.GetString("AddressFormat_BIH", resourceCulture);
            }
        }

        internal static string AddressFormat_BLR {
            get {
                return ResourceManager.GetString("AddressFormat_BLR", resourceCulture);
            }
        }

        internal static string AddressFormat_BLZ {
            get {
                return ResourceManager.GetString("AddressFormat_BLZ", resourceCulture);
            }
        }

        /// <summary>
        /// The getter has no branches and takes no arguments. Any exception it raises comes from
        /// creating the manager or from GetString.
        /// </summary>
        internal static string AddressFormat_BMU {
            get {
                return ResourceManager.GetString("AddressFormat_BMU", resourceCulture);
            }
        }

        internal static string AddressFormat_BOL {
            get {
                return ResourceManager.GetString("AddressFormat_BOL", resourceCulture);
            }
        }

        internal static string AddressFormat_BRA {
            get {
                return ResourceManager.GetString("AddressFormat_BRA", resourceCulture);
            }
        }

        internal static string AddressFormat_BRB {
            get {
                return ResourceManager.GetString("AddressFormat_BRB", resourceCulture);
            }
        }

        internal static string AddressFormat_BRN {
            get {
                return ResourceManager.GetString("AddressFormat_BRN", resourceCulture);
            }
        }

        internal static string AddressFormat_BTN {
            get {
                return ResourceManager.GetString("AddressFormat_BTN", resourceCulture);
            }
        }

        internal static string AddressFormat_BWA {
            get {
                return ResourceManager.GetString("AddressFormat_BWA", resourceCulture);
            }
        }

        internal static string AddressFormat_CAF {
            get {
                return ResourceManager.GetString("AddressFormat_CAF", resourceCulture);
            }
        }

        /// <summary>
        /// The manager leaves IgnoreCase at its default of false, so the key must match the stored
        /// name exactly, including case. A stored entry spelled with different casing would not be
        /// found, and the getter would return null.
        /// </summary>
        internal static string AddressFormat_CAN {
            get {
                return ResourceManager.GetString("AddressFormat_CAN", resourceCulture);
            }
        }

        internal static string AddressFormat_CCK {
            get {
                return ResourceManager.GetString("AddressFormat_CCK", resourceCulture);
            }
        }

        internal static string AddressFormat_CHE {
            get {
                return ResourceManager.GetString("AddressFormat_CHE", resourceCulture);
            }
        }

        internal static string AddressFormat_CHL {
            get {
                return ResourceManager.GetString("AddressFormat_CHL", resourceCulture);
            }
        }

        internal static string AddressFormat_CHN {
            get {
                return ResourceManager.GetString("AddressFormat_CHN", resourceCulture);
            }
        }

        internal static string AddressFormat_CIV {
            get {
                return ResourceManager.GetString("AddressFormat_CIV", resourceCulture);
            }
        }

        internal static string AddressFormat_CMR {
            get {
                return ResourceManager.GetString("AddressFormat_CMR", resourceCulture);
            }
        }

        /// <summary>
        /// ResourceManager is safe for concurrent reads. Many threads may call this getter at once
        /// without extra locking, apart from the first-creation race already described for the
        /// manager.
        /// </summary>
        internal static string AddressFormat_COD {
            get {
                return ResourceManager.GetString("AddressFormat_COD", resourceCulture);
            }
        }

        internal static string AddressFormat_COG {
            get {
                return ResourceManager.GetString("AddressFormat_COG", resourceCulture);
            }
        }

        internal static string AddressFormat_COK {
            get {
                return ResourceManager.GetString("AddressFormat_COK", resourceCulture);
            }
        }

        internal static string AddressFormat_COL {
            get {
                return ResourceManager.GetString("AddressFormat_COL", resourceCulture);
            }
        }

        internal static string AddressFormat_COM {
            get {
                return ResourceManager.GetString("AddressFormat_COM", resourceCulture);
            }
        }

        internal static string AddressFormat_CPV {
            get {
                return ResourceManager.GetString("AddressFormat_CPV", resourceCulture);
            }
        }

        internal static string AddressFormat_CRI {
            get {
                return ResourceManager.GetString("AddressFormat_CRI", resourceCulture);
            }
        }

        internal static string AddressFormat_CUB {
            get {
                return ResourceManager.GetString("AddressFormat_CUB", resourceCulture);
            }
        }

        internal static string AddressFormat_CXR {
            get {
                return ResourceManager.GetString("AddressFormat_CXR", resourceCulture);
            }
        }

        internal static string AddressFormat_CYM {
            get {
                return ResourceManager.GetString("AddressFormat_CYM", resourceCulture);
            }
        }

        internal static string AddressFormat_CYP {
            get {
                return ResourceManager.GetString("AddressFormat_CYP", resourceCulture);
            }
        }

        internal static string AddressFormat_CZE {
            get {
                return ResourceManager.GetString("AddressFormat_CZE", resourceCulture);
            }
        }

        /// <summary>
        /// Although named Default, this entry is fetched like any other key, and no code in the
        /// class uses it to stand in for a missing address format. It sits between CZE and DEU
        /// because the members run in case-insensitive alphabetical order of key.
        /// </summary>
        internal static string AddressFormat_Default {
            get {
                return ResourceManager.GetString("AddressFormat_Default", resourceCulture);
            }
        }

        /// <summary>
        /// Each AddressFormat_ getter reads exactly one key. No entry here is built from another,
        /// so changing one stored value affects only the property that reads that key.
        /// </summary>
        internal static string AddressFormat_DEU {
            get {
                return ResourceManager.GetString("AddressFormat_DEU", resourceCulture);
            }
        }

        internal static string AddressFormat_DJI {
            get {
                return ResourceManager.GetString("AddressFormat_DJI", resourceCulture);
            }
        }

        internal static string AddressFormat_DMA {
            get {
                return ResourceManager.GetString("AddressFormat_DMA", resourceCulture);
            }
        }

        internal static string AddressFormat_DNK {
            get {
                return ResourceManager.GetString("AddressFormat_DNK", resourceCulture);
            }
        }

        internal static string AddressFormat_DOM {
            get {
                return ResourceManager.GetString("AddressFormat_DOM", resourceCulture);
            }
        }

        internal static string AddressFormat_DZA {
            get {
                return ResourceManager.GetString("AddressFormat_DZA", resourceCulture);
            }
        }

        internal static string AddressFormat_ECU {
            get {
                return ResourceManager.GetString("AddressFormat_ECU", resourceCulture);
            }
        }

        internal static string AddressFormat_EGY {
            get {
                return ResourceManager.GetString("AddressFormat_EGY", resourceCulture);
            }
        }

        internal static string AddressFormat_ERI {
            get {
                return ResourceManager.GetString("AddressFormat_ERI", resourceCulture);
            }
        }

        /// <summary>
        /// Culture-specific values come from satellite resources for that culture, which the
        /// manager loads the first time they are needed. When a culture has no satellite, the
        /// search moves on to the parent culture without raising an error.
        /// </summary>
        internal static string AddressFormat_ESP {
            get {
                return ResourceManager.GetString("AddressFormat_ESP", resourceCulture);
            }
        }

        internal static string AddressFormat_EST {
            get {
                return ResourceManager.GetString("AddressFormat_EST", resourceCulture);
            }
        }

        internal static string AddressFormat_ETH {
            get {
                return ResourceManager.GetString("AddressFormat_ETH", resourceCulture);
            }
        }

        internal static string AddressFormat_FIN {
            get {
                return ResourceManager.GetString("AddressFormat_FIN", resourceCulture);
            }
        }

        internal static string AddressFormat_FJI {
            get {
                return ResourceManager.GetString("AddressFormat_FJI", resourceCulture);
            }
        }

        internal static string AddressFormat_FLK {
            get {
                return ResourceManager.GetString("AddressFormat_FLK", resourceCulture);
            }
        }

        internal static string AddressFormat_FRA {
            get {
                return ResourceManager.GetString("AddressFormat_FRA", resourceCulture);
            }
        }

        internal static string AddressFormat_FRO {
            get {
                return ResourceManager.GetString("AddressFormat_FRO", resourceCulture);
            }
        }

        internal static string AddressFormat_FSM {
            get {
                return ResourceManager.GetString("AddressFormat_FSM", resourceCulture);
            }
        }

        internal static string AddressFormat_GAB {
            get {
                return ResourceManager.GetString("AddressFormat_GAB", resourceCulture);
            }
        }

        /// <summary>
        /// Worked trace with Culture set to de-DE: the lookup tries de-DE, then de, then the
        /// neutral resources. If only the neutral resources define this key, that neutral text is
        /// returned even though a German culture was requested.
        /// </summary>
        internal static string AddressFormat_GBR {
            get {
                return ResourceManager.GetString("AddressFormat_GBR", resourceCulture);
            }
        }

        internal static string AddressFormat_GEO {
            get {
                return ResourceManager.GetString("AddressFormat_GEO", resourceCulture);
            }
        }

        internal static string AddressFormat_GGY {
            get {
                return ResourceManager.GetString("AddressFormat_GGY", resourceCulture);
            }
        }

        internal static string AddressFormat_GHA {
            get {
                return ResourceManager.GetString("AddressFormat_GHA", resourceCulture);
            }
        }

        internal static string AddressFormat_GIN {
            get {
                return ResourceManager.GetString("AddressFormat_GIN", resourceCulture);
            }
        }

        internal static string AddressFormat_GLP {
            get {
                return ResourceManager.GetString("AddressFormat_GLP", resourceCulture);
            }
        }

        internal static string AddressFormat_GMB {
            get {
                return ResourceManager.GetString("AddressFormat_GMB", resourceCulture);
            }
        }

        internal static string AddressFormat_GNB {
            get {
                return ResourceManager.GetString("AddressFormat_GNB", resourceCulture);
            }
        }

        internal static string AddressFormat_GNQ {
            get {
                return ResourceManager.GetString("AddressFormat_GNQ", resourceCulture);
            }
        }

        internal static string AddressFormat_GRC {
            get {
                return ResourceManager.GetString("AddressFormat_GRC", resourceCulture);
            }
        }

        /// <summary>
        /// All members are internal, so only code in this assembly can use the typed names. The
        /// same text can still be read through ResourceManager.GetString with this key and the same
        /// culture.
        /// </summary>
        internal static string AddressFormat_GRD {
            get {
                return ResourceManager.GetString("AddressFormat_GRD", resourceCulture);
            }
        }

        internal static string AddressFormat_GRL {
            get {
                return ResourceManager.GetString("AddressFormat_GRL", resourceCulture);
            }
        }

        internal static string AddressFormat_GTM {
            get {
                return ResourceManager.GetString("AddressFormat_GTM", resourceCulture);
            }
        }

        internal static string AddressFormat_GUF {
            get {
                return ResourceManager.GetString("AddressFormat_GUF", resourceCulture);
            }
        }

        internal static string AddressFormat_GUM {
            get {
                return ResourceManager.GetString("AddressFormat_GUM", resourceCulture);
            }
        }

        internal static string AddressFormat_GUY {
            get {
                return ResourceManager.GetString("AddressFormat_GUY", resourceCulture);
            }
        }

        internal static string AddressFormat_HKG {
            get {
                return ResourceManager.GetString("AddressFormat_HKG", resourceCulture);
            }
        }

        internal static string AddressFormat_HND {
            get {
                return ResourceManager.GetString("AddressFormat_HND", resourceCulture);
            }
        }

        internal static string AddressFormat_HRV {
            get {
                return ResourceManager.GetString("AddressFormat_HRV", resourceCulture);
            }
        }

        internal static string AddressFormat_HTI {
            get {
                return ResourceManager.GetString("AddressFormat_HTI", resourceCulture);
            }
        }

        /// <summary>
        /// The return type is string, and only GetString's null case produces null. Code that
        /// formats or splits the result must handle null if this key may be absent from the
        /// resources.
        /// </summary>
        internal static string AddressFormat_HUN {
            get {
                return ResourceManager.GetString("AddressFormat_HUN", resourceCulture);
            }
        }

        internal static string AddressFormat_IDN {
            get {
                return ResourceManager.GetString("AddressFormat_IDN", resourceCulture);
            }
        }

        internal static string AddressFormat_IMN {
            get {
                return ResourceManager.GetString("AddressFormat_IMN", resourceCulture);
            }
        }

        internal static string AddressFormat_IND {
            get {
                return ResourceManager.GetString("AddressFormat_IND", resourceCulture);
            }
        }

        internal static string AddressFormat_IOT {
            get {
                return ResourceManager.GetString("AddressFormat_IOT", resourceCulture);
            }
        }

        internal static string AddressFormat_IRL {
            get {
                return ResourceManager.GetString("AddressFormat_IRL", resourceCulture);
            }
        }

        internal static string AddressFormat_IRN {
            get {
                return ResourceManager.GetString("AddressFormat_IRN", resourceCulture);
            }
        }

        internal static string AddressFormat_IRQ {
            get {
                return ResourceManager.GetString("AddressFormat_IRQ", resourceCulture);
            }
        }

        internal static string AddressFormat_ISL {
            get {
                return ResourceManager.GetString("AddressFormat_ISL", resourceCulture);
            }
        }

        internal static string AddressFormat_ISR {
            get {
                return ResourceManager.GetString("AddressFormat_ISR", resourceCulture);
            }
        }

        /// <summary>
        /// Reading this property does not change resourceMan or resourceCulture. Apart from the
        /// one-time creation of the manager, every getter only reads shared state.
        /// </summary>
        internal static string AddressFormat_ITA {
            get {
                return ResourceManager.GetString("AddressFormat_ITA", resourceCulture);
            }
        }

        internal static string AddressFormat_JAM {
            get {
                return ResourceManager.GetString("AddressFormat_JAM", resourceCulture);
            }
        }

        internal static string AddressFormat_JEY {
            get {
                return ResourceManager.GetString("AddressFormat_JEY", resourceCulture);
            }
        }

        internal static string AddressFormat_JOR {
            get {
                return ResourceManager.GetString("AddressFormat_JOR", resourceCulture);
            }
        }

        /// <summary>
        /// If this getter runs before any other, it is the one that builds the manager. Only that
        /// first read carries the setup cost, and every read after it is a plain lookup.
        /// </summary>
        internal static string AddressFormat_JPN {
            get {
                return ResourceManager.GetString("AddressFormat_JPN", resourceCulture);
            }
        }

        internal static string AddressFormat_KAZ {
            get {
                return ResourceManager.GetString("AddressFormat_KAZ", resourceCulture);
            }
        }

        internal static string AddressFormat_KEN {
            get {
                return ResourceManager.GetString("AddressFormat_KEN", resourceCulture);
            }
        }

        internal static string AddressFormat_KGZ {
            get {
                return ResourceManager.GetString("AddressFormat_KGZ", resourceCulture);
            }
        }

        internal static string AddressFormat_KHM {
            get {
                return ResourceManager.GetString("AddressFormat_KHM", resourceCulture);
            }
        }

        internal static string AddressFormat_KIR {
            get {
                return ResourceManager.GetString("AddressFormat_KIR", resourceCulture);
            }
        }

        internal static string AddressFormat_KNA {
            get {
                return ResourceManager.GetString("AddressFormat_KNA", resourceCulture);
            }
        }

        /// <summary>
        /// When no neutral resources for the base name can be found in the assembly, this call
        /// throws MissingManifestResourceException rather than returning null. A missing resource
        /// file and a missing key therefore fail in different ways.
        /// </summary>
        internal static string AddressFormat_KOR {
            get {
                return ResourceManager.GetString("AddressFormat_KOR", resourceCulture);
            }
        }

        internal static string AddressFormat_KWT {
            get {
                return ResourceManager.GetString("AddressFormat_KWT", resourceCulture);
            }
        }

        internal static string AddressFormat_LAO {
            get {
                return ResourceManager.GetString("AddressFormat_LAO", resourceCulture);
            }
        }

        internal static string AddressFormat_LBN {
            get {
                return ResourceManager.GetString("AddressFormat_LBN", resourceCulture);
            }
        }

        internal static string AddressFormat_LBR {
            get {
                return ResourceManager.GetString("AddressFormat_LBR", resourceCulture);
            }
        }

        internal static string AddressFormat_LBY {
            get {
                return ResourceManager.GetString("AddressFormat_LBY", resourceCulture);
            }
        }

        internal static string AddressFormat_LCA {
            get {
                return ResourceManager.GetString("AddressFormat_LCA", resourceCulture);
            }
        }

        internal static string AddressFormat_LIE {
            get {
                return ResourceManager.GetString("AddressFormat_LIE", resourceCulture);
            }
        }

        internal static string AddressFormat_LKA {
            get {
                return ResourceManager.GetString("AddressFormat_LKA", resourceCulture);
            }
        }

        internal static string AddressFormat_LSO {
            get {
                return ResourceManager.GetString("AddressFormat_LSO", resourceCulture);
            }
        }

        internal static string AddressFormat_LTU {
            get {
                return ResourceManager.GetString("AddressFormat_LTU", resourceCulture);
            }
        }

        internal static string AddressFormat_LUX {
            get {
                return ResourceManager.GetString("AddressFormat_LUX", resourceCulture);
            }
        }

        internal static string AddressFormat_LVA {
            get {
                return ResourceManager.GetString("AddressFormat_LVA", resourceCulture);
            }
        }

        internal static string AddressFormat_MAC {
            get {
                return ResourceManager.GetString("AddressFormat_MAC", resourceCulture);
            }
        }

        internal static string AddressFormat_MAR {
            get {
                return ResourceManager.GetString("AddressFormat_MAR", resourceCulture);
            }
        }

        internal static string AddressFormat_MCO {
            get {
                return ResourceManager.GetString("AddressFormat_MCO", resourceCulture);
            }
        }

        internal static string AddressFormat_MDA {
            get {
                return ResourceManager.GetString("AddressFormat_MDA", resourceCulture);
            }
        }

        /// <summary>
        /// Worked trace with Culture set to fr-CA: the search runs fr-CA, then fr, then the neutral
        /// resources. A value stored only under fr is therefore returned for fr-CA.
        /// </summary>
        internal static string AddressFormat_MDG {
            get {
                return ResourceManager.GetString("AddressFormat_MDG", resourceCulture);
            }
        }

        internal static string AddressFormat_MDV {
            get {
                return ResourceManager.GetString("AddressFormat_MDV", resourceCulture);
            }
        }

        internal static string AddressFormat_MEX {
            get {
                return ResourceManager.GetString("AddressFormat_MEX", resourceCulture);
            }
        }

        internal static string AddressFormat_MHL {
            get {
                return ResourceManager.GetString("AddressFormat_MHL", resourceCulture);
            }
        }

        internal static string AddressFormat_MKD {
            get {
                return ResourceManager.GetString("AddressFormat_MKD", resourceCulture);
            }
        }

        internal static string AddressFormat_MLI {
            get {
                return ResourceManager.GetString("AddressFormat_MLI", resourceCulture);
            }
        }

        internal static string AddressFormat_MLT {
            get {
                return ResourceManager.GetString("AddressFormat_MLT", resourceCulture);
            }
        }

        internal static string AddressFormat_MMR {
            get {
                return ResourceManager.GetString("AddressFormat_MMR", resourceCulture);
            }
        }

        internal static string AddressFormat_MNE {
            get {
                return ResourceManager.GetString("AddressFormat_MNE", resourceCulture);
            }
        }

        internal static string AddressFormat_MNG {
            get {
                return ResourceManager.GetString("AddressFormat_MNG", resourceCulture);
            }
        }

        internal static string AddressFormat_MNP {
            get {
                return ResourceManager.GetString("AddressFormat_MNP", resourceCulture);
            }
        }

        internal static string AddressFormat_MOZ {
            get {
                return ResourceManager.GetString("AddressFormat_MOZ", resourceCulture);
            }
        }

        /// <summary>
        /// The key string has no leading or trailing spaces. It must match the stored name
        /// character for character for the lookup to succeed.
        /// </summary>
        internal static string AddressFormat_MRT {
            get {
                return ResourceManager.GetString("AddressFormat_MRT", resourceCulture);
            }
        }

        internal static string AddressFormat_MTQ {
            get {
                return ResourceManager.GetString("AddressFormat_MTQ", resourceCulture);
            }
        }

        internal static string AddressFormat_MUS {
            get {
                return ResourceManager.GetString("AddressFormat_MUS", resourceCulture);
            }
        }

        internal static string AddressFormat_MWI {
            get {
                return ResourceManager.GetString("AddressFormat_MWI", resourceCulture);
            }
        }

        internal static string AddressFormat_MYS {
            get {
                return ResourceManager.GetString("AddressFormat_MYS", resourceCulture);
            }
        }

        internal static string AddressFormat_MYT {
            get {
                return ResourceManager.GetString("AddressFormat_MYT", resourceCulture);
            }
        }

        internal static string AddressFormat_NAM {
            get {
                return ResourceManager.GetString("AddressFormat_NAM", resourceCulture);
            }
        }

        internal static string AddressFormat_NCL {
            get {
                return ResourceManager.GetString("AddressFormat_NCL", resourceCulture);
            }
        }

        internal static string AddressFormat_NER {
            get {
                return ResourceManager.GetString("AddressFormat_NER", resourceCulture);
            }
        }

        internal static string AddressFormat_NFK {
            get {
                return ResourceManager.GetString("AddressFormat_NFK", resourceCulture);
            }
        }

        internal static string AddressFormat_NGA {
            get {
                return ResourceManager.GetString("AddressFormat_NGA", resourceCulture);
            }
        }

        internal static string AddressFormat_NIC {
            get {
                return ResourceManager.GetString("AddressFormat_NIC", resourceCulture);
            }
        }

        internal static string AddressFormat_NIU {
            get {
                return ResourceManager.GetString("AddressFormat_NIU", resourceCulture);
            }
        }

        internal static string AddressFormat_NLD {
            get {
                return ResourceManager.GetString("AddressFormat_NLD", resourceCulture);
            }
        }

        internal static string AddressFormat_NOR {
            get {
                return ResourceManager.GetString("AddressFormat_NOR", resourceCulture);
            }
        }

        internal static string AddressFormat_NPL {
            get {
                return ResourceManager.GetString("AddressFormat_NPL", resourceCulture);
            }
        }

        internal static string AddressFormat_NRU {
            get {
                return ResourceManager.GetString("AddressFormat_NRU", resourceCulture);
            }
        }

        /// <summary>
        /// Setting Culture to a neutral culture such as pt limits the search to pt and then the
        /// neutral resources. No specific culture such as pt-BR is consulted.
        /// </summary>
        internal static string AddressFormat_NZL {
            get {
                return ResourceManager.GetString("AddressFormat_NZL", resourceCulture);
            }
        }

        internal static string AddressFormat_OMN {
            get {
                return ResourceManager.GetString("AddressFormat_OMN", resourceCulture);
            }
        }

        internal static string AddressFormat_PAK {
            get {
                return ResourceManager.GetString("AddressFormat_PAK", resourceCulture);
            }
        }

        internal static string AddressFormat_PAN {
            get {
                return ResourceManager.GetString("AddressFormat_PAN", resourceCulture);
            }
        }

        internal static string AddressFormat_PCN {
            get {
                return ResourceManager.GetString("AddressFormat_PCN", resourceCulture);
            }
        }

        internal static string AddressFormat_PER {
            get {
                return ResourceManager.GetString("AddressFormat_PER", resourceCulture);
            }
        }

        internal static string AddressFormat_PHL {
            get {
                return ResourceManager.GetString("AddressFormat_PHL", resourceCulture);
            }
        }

        internal static string AddressFormat_PLW {
            get {
                return ResourceManager.GetString("AddressFormat_PLW", resourceCulture);
            }
        }

        internal static string AddressFormat_PNG {
            get {
                return ResourceManager.GetString("AddressFormat_PNG", resourceCulture);
            }
        }

        /// <summary>
        /// Behaves exactly like its neighbours. The one-to-one pairing of property name and key is
        /// what lets a caller choose an entry by name at compile time.
        /// </summary>
        internal static string AddressFormat_POL {
            get {
                return ResourceManager.GetString("AddressFormat_POL", resourceCulture);
            }
        }

        internal static string AddressFormat_PRI {
            get {
                return ResourceManager.GetString("AddressFormat_PRI", resourceCulture);
            }
        }

        internal static string AddressFormat_PRK {
            get {
                return ResourceManager.GetString("AddressFormat_PRK", resourceCulture);
            }
        }

        internal static string AddressFormat_PRT {
            get {
                return ResourceManager.GetString("AddressFormat_PRT", resourceCulture);
            }
        }

        internal static string AddressFormat_PRY {
            get {
                return ResourceManager.GetString("AddressFormat_PRY", resourceCulture);
            }
        }

        internal static string AddressFormat_PYF {
            get {
                return ResourceManager.GetString("AddressFormat_PYF", resourceCulture);
            }
        }

        internal static string AddressFormat_QAT {
            get {
                return ResourceManager.GetString("AddressFormat_QAT", resourceCulture);
            }
        }

        internal static string AddressFormat_REU {
            get {
                return ResourceManager.GetString("AddressFormat_REU", resourceCulture);
            }
        }

        internal static string AddressFormat_ROU {
            get {
                return ResourceManager.GetString("AddressFormat_ROU", resourceCulture);
            }
        }

        internal static string AddressFormat_RUS {
            get {
                return ResourceManager.GetString("AddressFormat_RUS", resourceCulture);
            }
        }

        internal static string AddressFormat_RWA {
            get {
                return ResourceManager.GetString("AddressFormat_RWA", resourceCulture);
            }
        }

        /// <summary>
        /// Because Culture is process-wide, a thread that assigns it changes what this getter
        /// returns on every other thread. Code that needs a per-thread language can leave Culture
        /// null and set the thread's CurrentUICulture instead.
        /// </summary>
        internal static string AddressFormat_SAU {
            get {
                return ResourceManager.GetString("AddressFormat_SAU", resourceCulture);
            }
        }

        internal static string AddressFormat_SDN {
            get {
                return ResourceManager.GetString("AddressFormat_SDN", resourceCulture);
            }
        }

        internal static string AddressFormat_SEN {
            get {
                return ResourceManager.GetString("AddressFormat_SEN", resourceCulture);
            }
        }

        internal static string AddressFormat_SGP {
            get {
                return ResourceManager.GetString("AddressFormat_SGP", resourceCulture);
            }
        }

        internal static string AddressFormat_SGS {
            get {
                return ResourceManager.GetString("AddressFormat_SGS", resourceCulture);
            }
        }

        internal static string AddressFormat_SHN {
            get {
                return ResourceManager.GetString("AddressFormat_SHN", resourceCulture);
            }
        }

        internal static string AddressFormat_SJM {
            get {
                return ResourceManager.GetString("AddressFormat_SJM", resourceCulture);
            }
        }

        internal static string AddressFormat_SLB {
            get {
                return ResourceManager.GetString("AddressFormat_SLB", resourceCulture);
            }
        }

        internal static string AddressFormat_SLE {
            get {
                return ResourceManager.GetString("AddressFormat_SLE", resourceCulture);
            }
        }

        internal static string AddressFormat_SLV {
            get {
                return ResourceManager.GetString("AddressFormat_SLV", resourceCulture);
            }
        }

        internal static string AddressFormat_SMR {
            get {
                return ResourceManager.GetString("AddressFormat_SMR", resourceCulture);
            }
        }

        internal static string AddressFormat_SOM {
            get {
                return ResourceManager.GetString("AddressFormat_SOM", resourceCulture);
            }
        }

        internal static string AddressFormat_SPM {
            get {
                return ResourceManager.GetString("AddressFormat_SPM", resourceCulture);
            }
        }

        /// <summary>
        /// A returned value is just the stored text. This getter applies no trimming, formatting or
        /// validation to it.
        /// </summary>
        internal static string AddressFormat_SRB {
            get {
                return ResourceManager.GetString("AddressFormat_SRB", resourceCulture);
            }
        }

        internal static string AddressFormat_STP {
            get {
                return ResourceManager.GetString("AddressFormat_STP", resourceCulture);
            }
        }

        internal static string AddressFormat_SUR {
            get {
                return ResourceManager.GetString("AddressFormat_SUR", resourceCulture);
            }
        }

        internal static string AddressFormat_SVK {
            get {
                return ResourceManager.GetString("AddressFormat_SVK", resourceCulture);
            }
        }

        internal static string AddressFormat_SVN {
            get {
                return ResourceManager.GetString("AddressFormat_SVN", resourceCulture);
            }
        }

        internal static string AddressFormat_SWE {
            get {
                return ResourceManager.GetString("AddressFormat_SWE", resourceCulture);
            }
        }

        internal static string AddressFormat_SWZ {
            get {
                return ResourceManager.GetString("AddressFormat_SWZ", resourceCulture);
            }
        }

        internal static string AddressFormat_SYC {
            get {
                return ResourceManager.GetString("AddressFormat_SYC", resourceCulture);
            }
        }

        internal static string AddressFormat_SYR {
            get {
                return ResourceManager.GetString("AddressFormat_SYR", resourceCulture);
            }
        }

        internal static string AddressFormat_TCA {
            get {
                return ResourceManager.GetString("AddressFormat_TCA", resourceCulture);
            }
        }

        internal static string AddressFormat_TCD {
            get {
                return ResourceManager.GetString("AddressFormat_TCD", resourceCulture);
            }
        }

        internal static string AddressFormat_TGO {
            get {
                return ResourceManager.GetString("AddressFormat_TGO", resourceCulture);
            }
        }

        internal static string AddressFormat_THA {
            get {
                return ResourceManager.GetString("AddressFormat_THA", resourceCulture);
            }
        }

        /// <summary>
        /// If two threads read this getter while a third assigns Culture, each reader uses
        /// whichever culture value it sees at its call. Their results may differ in language.
        /// </summary>
        internal static string AddressFormat_TJK {
            get {
                return ResourceManager.GetString("AddressFormat_TJK", resourceCulture);
            }
        }

        internal static string AddressFormat_TKL {
            get {
                return ResourceManager.GetString("AddressFormat_TKL", resourceCulture);
            }
        }

        internal static string AddressFormat_TKM {
            get {
                return ResourceManager.GetString("AddressFormat_TKM", resourceCulture);
            }
        }

        internal static string AddressFormat_TLS {
            get {
                return ResourceManager.GetString("AddressFormat_TLS", resourceCulture);
            }
        }

        internal static string AddressFormat_TON {
            get {
                return ResourceManager.GetString("AddressFormat_TON", resourceCulture);
            }
        }

        internal static string AddressFormat_TTO {
            get {
                return ResourceManager.GetString("AddressFormat_TTO", resourceCulture);
            }
        }

        internal static string AddressFormat_TUN {
            get {
                return ResourceManager.GetString("AddressFormat_TUN", resourceCulture);
            }
        }

        internal static string AddressFormat_TUR {
            get {
                return ResourceManager.GetString("AddressFormat_TUR", resourceCulture);
            }
        }

        internal static string AddressFormat_TUV {
            get {
                return ResourceManager.GetString("AddressFormat_TUV", resourceCulture);
            }
        }

        internal static string AddressFormat_TWN {
            get {
                return ResourceManager.GetString("AddressFormat_TWN", resourceCulture);
            }
        }

        internal static string AddressFormat_TZA {
            get {
                return ResourceManager.GetString("AddressFormat_TZA", resourceCulture);
            }
        }

        internal static string AddressFormat_UGA {
            get {
                return ResourceManager.GetString("AddressFormat_UGA", resourceCulture);
            }
        }

        internal static string AddressFormat_UKR {
            get {
                return ResourceManager.GetString("AddressFormat_UKR", resourceCulture);
            }
        }

        internal static string AddressFormat_UMI {
            get {
                return ResourceManager.GetString("AddressFormat_UMI", resourceCulture);
            }
        }

        internal static string AddressFormat_URY {
            get {
                return ResourceManager.GetString("AddressFormat_URY", resourceCulture);
            }
        }

        /// <summary>
        /// Worked trace with Culture set to CultureInfo.InvariantCulture: the invariant culture has
        /// no parent to fall back to, so only the neutral resources are searched. The result is the
        /// neutral text or null.
        /// </summary>
        internal static string AddressFormat_USA {
            get {
                return ResourceManager.GetString("AddressFormat_USA", resourceCulture);
            }
        }

        internal static string AddressFormat_UZB {
            get {
                return ResourceManager.GetString("AddressFormat_UZB", resourceCulture);
            }
        }

        internal static string AddressFormat_VAT {
            get {
                return ResourceManager.GetString("AddressFormat_VAT", resourceCulture);
            }
        }

        internal static string AddressFormat_VCT {
            get {
                return ResourceManager.GetString("AddressFormat_VCT", resourceCulture);
            }
        }

        internal static string AddressFormat_VEN {
            get {
                return ResourceManager.GetString("AddressFormat_VEN", resourceCulture);
            }
        }

        internal static string AddressFormat_VIR {
            get {
                return ResourceManager.GetString("AddressFormat_VIR", resourceCulture);
            }
        }

        internal static string AddressFormat_VNM {
            get {
                return ResourceManager.GetString("AddressFormat_VNM", resourceCulture);
            }
        }

        /// <summary>
        /// Moving this property to another class would not change which text it returns, as long as
        /// the key literal and the manager's base name stay the same.
        /// </summary>
        internal static string AddressFormat_VUT {
            get {
                return ResourceManager.GetString("AddressFormat_VUT", resourceCulture);
            }
        }

        internal static string AddressFormat_WLF {
            get {
                return ResourceManager.GetString("AddressFormat_WLF", resourceCulture);
            }
        }

        internal static string AddressFormat_WSM {
            get {
                return ResourceManager.GetString("AddressFormat_WSM", resourceCulture);
            }
        }

        internal static string AddressFormat_YEM {
            get {
                return ResourceManager.GetString("AddressFormat_YEM", resourceCulture);
            }
        }

        internal static string AddressFormat_ZAF {
            get {
                return ResourceManager.GetString("AddressFormat_ZAF", resourceCulture);
            }
        }

        internal static string AddressFormat_ZMB {
            get {
                return ResourceManager.GetString("AddressFormat_ZMB", resourceCulture);
            }
        }

        /// <summary>
        /// This is the last of the AddressFormat_ group. The Exception-prefixed getters that follow
        /// use the same shared manager and the same static culture.
        /// </summary>
        internal static string AddressFormat_ZWE {
            get {
                return ResourceManager.GetString("AddressFormat_ZWE", resourceCulture);
            }
        }

        /// <summary>
        /// Exception-prefixed entries are looked up the same way as the address formats, so
        /// assigning Culture also changes the language of these message texts. A null result here
        /// is passed back to the caller exactly as for any other key.
        /// </summary>
        internal static string ExceptionArgumentEmptyString {
            get {
                return ResourceManager.GetString("ExceptionArgumentEmptyString", resourceCulture);
            }
        }

        /// <summary>
        /// Reads the key of the same name in the current lookup culture. Whether the text holds
        /// placeholders depends on the stored value, not on this code.
        /// </summary>
        internal static string ExceptionArgumentInvalidEnumeration {
            get {
                return ResourceManager.GetString("ExceptionArgumentInvalidEnumeration", resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter here, it returns null rather than throwing when the key is absent but
        /// the neutral resources exist.
        /// </summary>
        internal static string ExceptionArgumentNoBytes {
            get {
                return ResourceManager.GetString("ExceptionArgumentNoBytes", resourceCulture);
            }
        }

        /// <summary>
        /// The getter adds nothing to the stored text. Any argument or parameter name a caller
        /// wants in a message must be combined with the result by the caller.
        /// </summary>
        internal static string ExceptionArgumentNullName {
            get {
                return ResourceManager.GetString("ExceptionArgumentNullName", resourceCulture);
            }
        }

        /// <summary>
        /// Follows the same lazy-manager, static-culture path as every other getter in the class.
        /// </summary>
        internal static string ExceptionArgumentUnexpectedType {
            get {
                return ResourceManager.GetString("ExceptionArgumentUnexpectedType", resourceCulture);
            }
        }

        /// <summary>
        /// Despite the Default suffix, no code here chooses between this entry and other name
        /// formats. It is a single key lookup, and the Default name in the address group works the
        /// same way.
        /// </summary>
        internal static string FullNameFormat_Default {
            get {
                return ResourceManager.GetString("FullNameFormat_Default", resourceCulture);
            }
        }

        /// <summary>
        /// Last member of the class. It reads one key through the shared manager and culture, like
        /// every other getter, and returns null when the key is absent from all cultures searched.
        /// </summary>
        internal static string InvalidNHSNumber {
            get {
                return ResourceManager.GetString("InvalidNHSNumber", resourceCulture);
            }
        }
    }
}
