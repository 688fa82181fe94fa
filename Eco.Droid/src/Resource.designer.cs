using System.CodeDom.Compiler;
using Android.Runtime;

namespace Eco.Droid
{
	[GeneratedCode ("Xamarin.Android.Build.Tasks", "13.1.0.5")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
