// Stand-in for Xamarin.Essentials (device part): Permissions. The device stand-in has no
// permission prompts; like a desktop, it grants what is asked.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Unknown, Denied, Granted }

    public static class Permissions
    {
        public abstract class BasePermission { }

        public class Microphone : BasePermission { }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }
}
