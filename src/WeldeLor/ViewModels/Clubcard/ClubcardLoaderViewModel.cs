/*
 * Holds the state of a loyalty-card screen as bindable properties: card identity, level, listening
 * totals, partners with city and category filters, and special discounts. Each setter stores its
 * value through RaiseAndSetIfChanged and then raises change notifications for the computed
 * properties that read it. Views bound to the seconds values, progress, expiration or the discount
 * splits therefore refresh when their inputs change. Progress is derived from three listening-time
 * thresholds by GetCardProgress. Setting either partner filter calls OnPartnerFilterChanged with
 * both current filter values so the subscriber can refilter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using Xamarin.Forms;
using ReactiveUI;
using Common.Enumerators.Galbeno;
using Common.Models.General;
using Common.ViewModels.Clubcard;

namespace WeldeLor.ViewModels.Clubcard
{
    public class ClubcardLoaderViewModel : ReactiveViewModelBase
    {
        #region Internal variables

        private bool isClubcardProgramEnabled;
        private bool isCardAvailable;
        private string cardImage;
        private string code;
        private TimeSpan listeningTime;
        private TimeSpan listeningTimeForActualLevel;
        private TimeSpan listeningTimeToAchieveNextLevel;
        private TimeSpan listeningTimeToKeepActualLevel;
        private CardLevel cardLevel;
        private Color cardColor;
        private ObservableCollection<ClubcardPartnerViewModel> partnerItems;
        private ObservableCollection<string> partnerCities;
        private ObservableCollection<string> partnerCategories;
        private ObservableCollection<ClubcardCardSpecialDiscountViewModel> specialDiscounts;
        private ObservableCollection<ClubcardCardSpecialDiscountViewModel> featuredSpecialDiscounts;
        /// <summary>
        /// Per-level details keyed by card level; CardExpiration looks up the current level here.
        /// </summary>
        private Dictionary<CardLevel, ClubcardLevelViewModel> levelInfoByLevel;
        private ClubcardCardSpecialDiscountViewModel selectedSpecialDiscount;
        private ClubcardPartnerViewModel selectedPartner;
        private string selectedPartnerCity;
        private string selectedPartnerCategory;

        #endregion

        #region Public variables

        /// <summary>
        /// Callback taking (city, category). The filter setters call it on every assignment, even
        /// when RaiseAndSetIfChanged found the value unchanged. A null callback simply means nobody
        /// is notified.
        /// </summary>
        public Action<string, string> OnPartnerFilterChanged;
        #endregion

        #region Properties

        public bool IsClubcardProgramEnabled
        {
            get
            {
                return isClubcardProgramEnabled;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref isClubcardProgramEnabled, value);
            }
        }

        public bool IsCardAvailable
        {
            get
            {
                return isCardAvailable;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref isCardAvailable, value);
            }
        }

        public string CardImage
        {
            get
            {
                return cardImage;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref cardImage, value);
            }
        }

        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref code, value);
            }
        }

        public TimeSpan ListeningTime
        {
            get
            {
                return listeningTime;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref listeningTime, value);
                // ListeningTime feeds the remaining time, the seconds mirror and the progress, so
                // all three are re-raised; without this, bindings to those computed values would
                // show stale numbers.
                this.RaisePropertyChanged(nameof(ListeningTimeLeftToAchieveNextLevel));
                this.RaisePropertyChanged(nameof(ListeningTimeInSeconds));
                this.RaisePropertyChanged(nameof(CardProgress));
            }
        }

        public TimeSpan ListeningTimeForActualLevel
        {
            get
            {
                return listeningTimeForActualLevel;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref listeningTimeForActualLevel, value);
                // Progress depends on the lower threshold too, so it must refresh along with the
                // seconds mirror.
                this.RaisePropertyChanged(nameof(ListeningTimeForActualLevelInSeconds));
                this.RaisePropertyChanged(nameof(CardProgress));
            }
        }

        public TimeSpan ListeningTimeToAchieveNextLevel
        {
            get
            {
                return listeningTimeToAchieveNextLevel;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref listeningTimeToAchieveNextLevel, value);
                // The remaining time and progress both read the next-level threshold, so they are
                // re-raised here.
                this.RaisePropertyChanged(nameof(ListeningTimeLeftToAchieveNextLevel));
                this.RaisePropertyChanged(nameof(ListeningTimeToAchieveNextLevelInSeconds));
                this.RaisePropertyChanged(nameof(ListeningTimeToKeepActualLevelInSeconds));
                this.RaisePropertyChanged(nameof(CardProgress));
            }
        }

        public TimeSpan ListeningTimeToKeepActualLevel
        {
            get
            {
                return listeningTimeToKeepActualLevel;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref listeningTimeToKeepActualLevel, value);
                this.RaisePropertyChanged(nameof(ListeningTimeLeftToAchieveNextLevel));
                this.RaisePropertyChanged(nameof(ListeningTimeToAchieveNextLevelInSeconds));
                this.RaisePropertyChanged(nameof(ListeningTimeToKeepActualLevelInSeconds));
                this.RaisePropertyChanged(nameof(CardProgress));
            }
        }

        /// <summary>
        /// Seconds mirrors of the TimeSpan values; GetCardProgress works only on these doubles.
        /// </summary>
        public double ListeningTimeInSeconds => ListeningTime.TotalSeconds;

        public double ListeningTimeForActualLevelInSeconds => ListeningTimeForActualLevel.TotalSeconds;

        public double ListeningTimeToAchieveNextLevelInSeconds => ListeningTimeToAchieveNextLevel.TotalSeconds;

        public double ListeningTimeToKeepActualLevelInSeconds => ListeningTimeToKeepActualLevel.TotalSeconds;

        // Calculated values
        public TimeSpan ListeningTimeLeftToAchieveNextLevel => ListeningTimeToAchieveNextLevel - ListeningTime;

        /// <summary>
        /// Computed on every read and never cached; it stays current only because the three
        /// listening-time setters raise its notification.
        /// </summary>
        public float CardProgress => GetCardProgress();

        public CardLevel CardLevel
        {
            get
            {
                return cardLevel;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref cardLevel, value);
                // The expiration is looked up by level, so a level change must re-raise it.
                this.RaisePropertyChanged(nameof(CardExpiration));
            }
        }

        public Color CardColor
        {
            get
            {
                return cardColor;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref cardColor, value);
            }
        }

        /// <summary>
        /// Falls back to 31 when LevelInfoByLevel is null, has no entry for the current CardLevel,
        /// or maps it to null. GetValueOrDefault returns null for a missing key instead of
        /// throwing.
        /// </summary>
        public int CardExpiration => LevelInfoByLevel?.GetValueOrDefault(CardLevel)?.ExpireInDays ?? 31;

        public ObservableCollection<ClubcardCardSpecialDiscountViewModel> SpecialDiscounts
        {
            get
            {
                return specialDiscounts;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref specialDiscounts, value);
                // Both filters throw if SpecialDiscounts is null.
                this.RaisePropertyChanged(nameof(GeneralSpecialDiscounts));
                this.RaisePropertyChanged(nameof(FeaturedSpecialDiscounts));
            }
        }

        /// <summary>
        /// Builds a new list on each read; the general and featured lists together split
        /// SpecialDiscounts by IsFeatured with no overlap.
        /// </summary>
        public List<ClubcardCardSpecialDiscountViewModel> GeneralSpecialDiscounts => SpecialDiscounts.Where(p => !p.IsFeatured).ToList();

        public List<ClubcardCardSpecialDiscountViewModel> FeaturedSpecialDiscounts => SpecialDiscounts.Where(p => p.IsFeatured).ToList();

        public ObservableCollection<ClubcardPartnerViewModel> PartnerItems
        {
            get
            {
                return partnerItems;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref partnerItems, value);
            }
        }

        public ObservableCollection<string> PartnerCities
        {
            get
            {
                return partnerCities;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref partnerCities, value);
            }
        }

        public ObservableCollection<string> PartnerCategories
        {
            get
            {
                return partnerCategories;
            }

            set
            {
                this.RaiseAndSetIfChanged(ref partnerCategories, value);
            }
        }

        public Dictionary<CardLevel, ClubcardLevelViewModel> LevelInfoByLevel
        {
            get
            {
                return levelInfoByLevel;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref levelInfoByLevel, value);
                // Replacing the level table can change the looked-up expiration, so it is
                // re-raised.
                this.RaisePropertyChanged(nameof(CardExpiration));
            }
        }

        public ClubcardCardSpecialDiscountViewModel SelectedSpecialDiscount
        {
            get
            {
                return selectedSpecialDiscount;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref selectedSpecialDiscount, value);
            }
        }

        public ClubcardPartnerViewModel SelectedPartner
        {
            get
            {
                return selectedPartner;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref selectedPartner, value);
            }
        }

        public string SelectedPartnerCity
        {
            get
            {
                return selectedPartnerCity;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref selectedPartnerCity, value);
                // Passes the newly stored city together with the category currently selected.
                OnPartnerFilterChanged?.Invoke(value, SelectedPartnerCategory);
            }
        }

        public string SelectedPartnerCategory
        {
            get
            {
                return selectedPartnerCategory;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref selectedPartnerCategory, value);
                // Passes the currently selected city together with the newly stored category.
                OnPartnerFilterChanged?.Invoke(SelectedPartnerCity, value);
            }
        }

        #endregion

        #region Private logic

        /// <summary>
        /// Returns how far the listening time has moved from the current-level threshold towards
        /// the next-level threshold, as a fraction from 0 to 1 rounded to two decimals.
        /// </summary>
        private float GetCardProgress()
        {
            // Returns 0 when listening time is not strictly above the current-level threshold, or
            // when either threshold is zero or less. For example, 3600 s listened against a 3600 s
            // threshold gives 0.
            if (ListeningTimeInSeconds > ListeningTimeForActualLevelInSeconds && ListeningTimeForActualLevelInSeconds > 0 && ListeningTimeToAchieveNextLevelInSeconds > 0)
            {
                // Reaching this branch means listening > actual and listening <= next, so next >
                // actual and the difference below is always positive. A zero or inverted range
                // falls to the else branch and returns 1.
                if (ListeningTimeInSeconds <= ListeningTimeToAchieveNextLevelInSeconds)
                {
                    var difference = ListeningTimeToAchieveNextLevelInSeconds - ListeningTimeForActualLevelInSeconds;
                    // For example, with actual 3600 s, next 7200 s and listening 5400 s: (5400 −
                    // 3600) / 3600 = 0.5. Listening exactly 7200 s gives 1.0.
                    return (float)Math.Round((ListeningTimeInSeconds - ListeningTimeForActualLevelInSeconds) / difference, 2);
                }
                else
                {
                    // Listening time beyond the next-level threshold caps the progress at full.
                    return 1;
                }
            }

            return 0;
        }
        #endregion
    }
}
