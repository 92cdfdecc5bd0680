namespace Monopolij {
    
    
    /// <summary>
    /// Strongly typed access to Avatars.resx, the players' pictures.
    /// </summary>
    internal class Avatars {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Avatars() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Monopolij.Avatars", typeof(Avatars).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Bitmap Anders {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Anders")));
            }
        }
        
        internal static global::System.Drawing.Bitmap Bill {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Bill")));
            }
        }
        
        internal static global::System.Drawing.Bitmap Chris {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Chris")));
            }
        }
        
        internal static global::System.Drawing.Bitmap Don {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Don")));
            }
        }
        
        internal static global::System.Drawing.Bitmap Robert {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Robert")));
            }
        }
        
        internal static global::System.Drawing.Bitmap steve {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("steve")));
            }
        }
    }
}
