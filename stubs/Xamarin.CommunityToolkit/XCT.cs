// Stand-in for the Xamarin.CommunityToolkit library: XCT.Init, which the app calls at start-up
// so that the toolkit is loaded; the stand-in needs no set-up.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init() { }
    }
}
