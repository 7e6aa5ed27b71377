/*
 * Gives typed access to the assembly's embedded image resources through one shared
 * ResourceManager.
 */
namespace LoadAndBalanceII.Properties {
    /// <summary>
    ///   The balance part's images, from Resources.resx.
    /// </summary>
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first use and then reused.
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("LoadAndBalanceII.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap LoadandBalanceLogo {
            get {
                // Null if no resource of this name exists.
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LoadandBalanceLogo")));
            }
        }
    }
}
