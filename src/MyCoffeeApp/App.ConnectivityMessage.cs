/*
 * Adds nothing to the partial App class; ConnectivityMessage holds one settable connectivity flag.
 */
using Refit;
using System.Net.Http;
using MyCoffeeApp.Services;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace MyCoffeeApp
{
    public partial class App : Xamarin.Forms.Application
    {
    }

    public class ConnectivityMessage
    {
        /// <summary>
        /// Auto-property, so it reads false until something sets it.
        /// </summary>
        public bool IsConnected
        {
            get; set;
        }

    }
}
