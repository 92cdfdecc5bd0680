namespace Monopolij.Properties {
    
    
    /// <summary>
    /// Strongly typed access to Resources.resx. The sounds are read by name through
    /// ResourceManager.GetStream.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Monopolij.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string Board {
            get {
                return ResourceManager.GetString("Board");
            }
        }
        
        internal static global::System.Drawing.Icon Monopolij {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("Monopolij")));
            }
        }
        
        internal static global::System.Drawing.Bitmap PDC {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("PDC")));
            }
        }
        
        internal static global::System.Drawing.Bitmap Splash {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Splash")));
            }
        }
    }
}
