/*
 * Provides a content page that plays a video from the URL passed to its constructor and pops
 * itself off the navigation stack once playback completes. It also declares a sealed marker
 * attribute with two public boolean fields, Conditional and AllMembers, that carries no behavior
 * of its own.
 */
using System;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;

#pragma warning disable 169, 414, 649
namespace MyCoffeeAppRefitInternalGenerated {
	[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.AttributeUsageAttribute(global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Delegate | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Field | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Event | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Class)]
	sealed class PreserveAttribute : global::System.Attribute {
		[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public PreserveAttribute() { }

    public bool Conditional;
    public bool AllMembers;
	}
}
namespace Xam.Forms.VideoPlayer.Samples
{
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class PlayVideoPage : global::Xamarin.Forms.ContentPage	{
		public PlayVideoPage (string url)
		{
			InitializeComponent ();

			// videoPlayer is only available after InitializeComponent has loaded the page's XAML,
			// so this assignment must stay after that call.
			videoPlayer.Source = url;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		/// <summary>
		/// Being async void, any exception from PopAsync reaches the synchronization context rather
		/// than the code that raised the event.
		/// </summary>
		async void VideoPlayer_PlayCompletion(object sender, EventArgs e)
		{
			await Navigation.PopAsync();
		}

		void VideoPlayer_BufferingStart(object sender, EventArgs e)
		{

		}

		void VideoPlayer_BufferingEnd(object sender, EventArgs e)
		{

		}
	}
}
