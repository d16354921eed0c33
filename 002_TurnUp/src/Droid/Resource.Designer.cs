#pragma warning disable 1591

namespace TurnUp.Droid {
        /// <summary>Auto-generated Resource class. THIS CODE WILL BE REGENERATED; DO NOT EDIT MANUALLY EXCEPT FOR DEFINING CONSTANTS.</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
        public partial class Resource {
            
            static Resource() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

		public Resource()
		{
		}

		public static void UpdateIdValues()
		{
		}

		// aapt resource value: 0x7f020000
		public const int icon = 2130771968;

		public partial class Drawable
		{
			// aapt resource value: 0x7f030000
			public const int icon = 2130837504;

			// aapt resource value: 0x7f030001
			public const int ic_launcher = 2130837505;
		}

        public partial class Layout {

            // aapt resource value: 0x7f040000
            public const int Tabbar = 2130968576;

            // aapt resource value: 0x7f040001
            public const int Toolbar = 2130968577;
        }

        public partial class Mipmap {

            // aapt resource value: 0x7f050000
            public const int icon2 = 2131034112;
        }
        
        public partial class Style {

            // aapt resource value: 0x7f060000
            public const int MainTheme = 2131099648;
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        }
}
#pragma warning restore 1591
