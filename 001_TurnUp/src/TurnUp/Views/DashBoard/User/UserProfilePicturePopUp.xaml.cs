/*
 * Lets the user set the profile picture on the passed-in view model, which is also the binding
 * context, by taking a photo, picking one from the gallery, or closing without a change. On
 * success each handler closes the popup and writes a file path into ProfilePicture. Captured
 * photos are copied into the app cache first; picked photos keep their own path.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.IO;
using TurnUp.Models;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TurnUp.Views.DashBoard.User
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserProfilePicturePopUp : PopupPage
	{
		private MainTabPageViewModel viewModel;
		public UserProfilePicturePopUp(MainTabPageViewModel vm)
		{
			InitializeComponent();
			viewModel = vm;
			BindingContext = viewModel;
			// Tapping outside does not dismiss the popup, so it closes only through the handlers
			// below.
			CloseWhenBackgroundIsClicked = false;

		}

		async void Capture_Tapped(object sender, EventArgs e)
		{
			if (viewModel != null)
			{

				try
				{
					// If the user cancels, photo is null and the popup stays open.
					var photo = await MediaPicker.CapturePhotoAsync();

					if (photo != null)
					{
						await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
						// save the file into local storage
						var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
						// The captured photo is copied into the cache folder under its own file
						// name, and that cache path is what the view model receives.
						using (var stream = await photo.OpenReadAsync())
						using (var newStream = File.OpenWrite(newFile))
							await stream.CopyToAsync(newStream);
						viewModel.ProfilePicture = newFile;
					}


				}
				catch (FeatureNotSupportedException)
				{
					// Feature is not supported on the device
				}
				catch (PermissionException)
				{
					// Permissions not granted
					await Application.Current.MainPage.DisplayAlert("Alert", "Permission is Denied", "Ok");

				}
				catch (Exception)
				{
					// Other error has occurred.
				}
			}
			else
			{
				// Shown when the popup was built without a view model.
				await Application.Current.MainPage.DisplayAlert("Alert", "Unable to Proceed your request", "Ok");
			}
		}

		async void PickImage_Tapped(object sender, EventArgs e)
		{
			if (viewModel != null)
			{
				try
				{
					var photo = await MediaPicker.PickPhotoAsync();
					
						
					if (photo != null)
					{
						// Unlike the capture path, the picture is set before the popup closes.
						viewModel.ProfilePicture = photo.FullPath;
						await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
					}
						

				}
				catch (FeatureNotSupportedException)
				{
					// Feature is not supported on the device
				}
				catch (PermissionException)
				{
					// Permissions not granted
					await Application.Current.MainPage.DisplayAlert("Alert", "Permission is Denied", "Ok");

				}
				catch (Exception)
				{
					// Other error has occurred.
				}
			}
			else
			{
				await Application.Current.MainPage.DisplayAlert("Alert", "Unable to Proceed your request", "Ok");
			}
		}

		/// <summary>
		/// Closes the popup without changing the picture.
		/// </summary>
		async  private void ImageButton_Clicked(object sender, EventArgs e)
		{
			await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
		}
	}
}
