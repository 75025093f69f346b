/*
 * CallInit simply forwards to the toolkit's XCT.Init helper.
 */
namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            global::Xamarin.CommunityToolkit.Helpers.XCT.Init();
        }
    }
}
