/*
 * Lets the user pick English, Dutch or French and apply the choice. The constructor marks the
 * current language from App.CurrentLanguage. Each selection command sets one flag, clears the
 * other two and records a code in LanguageCheck. Saving sends the matching language ID for
 * App.Customer_ID to the profile service and stores it locally on success. It then switches the
 * resource culture and resets navigation to the main tabs.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using TurnUp.Helpers;
using TurnUp.Models.LocalModels;
using TurnUp.Models.UserProfileModel;
using TurnUp.Services.Interfaces;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;


namespace TurnUp.ViewModels.UserProfile
{
    public class LanguageSelectionViewModel : BaseViewModel
    {
        INavigationService _navigationservice { get; }

        bool isEnglish = false;
        bool isDutch = false;
        bool isFrench = false;

        /// <summary>
        /// Uppercase code of the chosen language ("EN", "NL" or "FR"). It stays empty when the
        /// starting language matches none of the three, and it feeds both the ID mapping and the
        /// CultureInfo.
        /// </summary>
        string LanguageCheck = "";


        IUserProfile _userprofile { get; }

        string setCurrentLanguage;
        /// <summary>
        /// Plain setter without notification; holds the app language at construction and the saved
        /// code after SaveLanguage.
        /// </summary>
        public string SetCurrentLanguage
        {
            get
            {
                return setCurrentLanguage;
            }
            set
            {
                setCurrentLanguage = value;
            }
        }

        public bool IsEnglish
        {
            get
            {
                return isEnglish;
            }
            set
            {
                isEnglish = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsDutch
        {
            get
            {
                return isDutch;
            }
            set
            {
                isDutch = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsFrench
        {
            get
            {
                return isFrench;
            }
            set
            {
                isFrench = value;
                NotifyPropertyChanged();
            }
        }



        public LanguageSelectionViewModel(INavigationService navigationService, IUserProfile userProfile)
        {
            _navigationservice = navigationService;
            _userprofile = userProfile;

            SetCurrentLanguage = App.CurrentLanguage;

            // Comparison goes through ToLower, so "EN" and "en" both select English; any other
            // value leaves all three flags false.
            if (SetCurrentLanguage.ToLower() == "en")
            {

                IsEnglish = true;
                LanguageCheck = "EN";

            }
            else if (SetCurrentLanguage.ToLower() == "fr")
            {
                IsFrench = true;
                LanguageCheck = "FR";
            }
            else if (SetCurrentLanguage.ToLower() == "nl")
            {

                IsDutch = true;
                LanguageCheck = "NL";

            }

            EnglishCommand = new Command(EnglishFunction);
            DutchCommand = new Command(DutchFunction);
            FrenchCommand = new Command(FrenchFunction);
            GobackCommand = new Command(GoBack);
            SaveCommand = new Command(SaveLanguage);
        }

        public Command EnglishCommand { get; set; }

        public Command DutchCommand { get; set; }

        public Command FrenchCommand { get; set; }

        public Command GobackCommand { get; set; }

        public Command SaveCommand { get; set; }

        /// <summary>
        /// UpdateLanguage catches its own exceptions, so the culture change and navigation below
        /// run whether or not the server accepted the change.
        /// </summary>
        private async void SaveLanguage(object obj)
        {
            IsBusy = true;

            await UpdateLanguage();

            // Runs only after UpdateLanguage; the culture is built from LanguageCheck, e.g. "NL"
            // gives a Dutch CultureInfo that LocalizationResourceManager then applies.
            SetCurrentLanguage = LanguageCheck;

            CultureInfo language = new CultureInfo(SetCurrentLanguage);
            LocalizationResourceManager.Instance.SetCulture(language);
            App.CurrentLanguage = SetCurrentLanguage;
            // The leading slash makes Prism reset the navigation stack to
            // NavigationPage/MainTabPage, with no parameters, non-modal and animated.
            await _navigationservice.NavigateAsync("/NavigationPage/MainTabPage", null, false, true);



            IsBusy = false;

        }

        private void EnglishFunction(object obj)
        {

            // The selections exclude each other: one flag becomes true and the other two false, so
            // bindings show a single choice.
            IsEnglish = true;
            LanguageCheck = "EN";

            IsDutch = false;
            IsFrench = false;
        }

        private void DutchFunction(object obj)
        {
            IsDutch = true;

            LanguageCheck = "NL";
            IsFrench = false;
            IsEnglish = false;

        }

        private void FrenchFunction(object obj)
        {
            IsFrench = true;

            LanguageCheck = "FR";
            IsEnglish = false;
            IsDutch = false;
        }

        private async void GoBack(object obj)
        {
            await _navigationservice.GoBackAsync();
        }

        async Task UpdateLanguage()
        {
            try
            {
                // Both models get the same ID: languageLocalModel for the local SQLite table and
                // languageModel for the request.
                LangaugeModel languageLocalModel = new LangaugeModel();

                UpdateCustomerLanguageModel languageModel = new UpdateCustomerLanguageModel();
                languageModel.id = App.Customer_ID;



                // Mapping: "NL" gives 2 and "FR" gives 3; everything else, including "EN" and an
                // empty code, falls to the default and gets 1.
                switch (LanguageCheck.ToLower())
                {

                    case "nl":
                        {
                            languageLocalModel.langauge = LanguageCheck;
                            languageModel.languageId = languageLocalModel.LanguageID = 2;

                            break;
                        }
                    case "fr":
                        {
                            languageLocalModel.langauge = LanguageCheck;
                            languageModel.languageId = languageLocalModel.LanguageID = 3;
                            break;
                        }
                    default:
                        {
                            languageLocalModel.langauge = LanguageCheck;
                            languageModel.languageId = languageLocalModel.LanguageID = 1;

                            break;
                        }
                }

                // App.CurrentLanguage changes before the request, so it holds the new code even
                // when the update fails or throws.
                App.CurrentLanguage = LanguageCheck;
                var updateLang = await _userprofile.UpdateLanguage(languageModel);
                if (updateLang != null)
                {
                    // The local table is cleared before the insert so it keeps a single row with
                    // the latest language; a null or unsuccessful response leaves it untouched.
                    if (updateLang.success)
                    {
                        ((App)Application.Current).SQLiteConnection.DeleteAll<LangaugeModel>();
                        ((App)Application.Current).SQLiteConnection.Insert(languageLocalModel);

                        Console.WriteLine("Language Updated Successfully");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported to App Center with its message and stack trace and is
                // not rethrown, so SaveLanguage carries on.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
                new Dictionary<string, string>
                {
                    { "Message:", ex.Message },
                    { "StackTrace:", ex.StackTrace },
                });

            };

        }



    }
}
