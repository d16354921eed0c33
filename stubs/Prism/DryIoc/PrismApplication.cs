// Stands in for Prism.DryIoc's PrismApplication (assembly Prism.DryIoc.Forms), the base class App.xaml names.

namespace Prism.DryIoc
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer initializer = null) : base(initializer)
        {
        }
    }
}
