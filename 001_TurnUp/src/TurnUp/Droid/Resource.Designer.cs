#pragma warning disable 1591

namespace TurnUp.Droid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "9.4.0.0")]
	public partial class Resource
	{
		static Resource()
		{
		}

		public Resource()
		{
		}

		public static void UpdateIdValues()
		{
		}

		// aapt resource value: 0x7f020000
		public const int icon = 2130771968;
	}

	public partial class Resource
	{
		public partial class Drawable
		{
			// aapt resource value: 0x7f030000
			public const int icon = 2130837504;

			// aapt resource value: 0x7f030001
			public const int ic_launcher = 2130837505;
		}
	}
}
#pragma warning restore 1591
