#pragma warning disable 1591

namespace TurnUp.Droid {
        /// <summary>Auto-generated Resource class. THIS CODE WILL BE REGENERATED; DO NOT EDIT MANUALLY EXCEPT FOR DEFINING CONSTANTS.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
        public partial class Resource {
            
            static Resource() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
        }
}
#pragma warning restore 1591
