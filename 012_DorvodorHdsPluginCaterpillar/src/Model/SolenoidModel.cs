/*
 * Holds the bindable state of one solenoid row: its index, state text, whether its state button is
 * enabled, the solenoid text, visibility, label, status and background brush. Each setter goes
 * through MVVM Light's Set, so a bound view refreshes only when a value actually changes. The
 * constructor sets defaults that a caller overwrites.
 */
using GalaSoft.MvvmLight;
using System.Windows;
using System.Windows.Media;

namespace Dorvodor.Hds.Plugin.Caterpillar.Model
{
    /// <summary>
    /// Observable row item for one solenoid; it has no logic beyond raising change notices.
    /// </summary>
    public class SolenoidModel : ObservableObject
    {
        #region <<< Fields >>>

        /// <summary>
        /// Solenoid index
        /// </summary>
        private int index;

        /// <summary>
        /// Solenoid state
        /// </summary>
        private string state;

        /// <summary>
        /// State button enabled
        /// </summary>
        private bool stateEnabled;

        /// <summary>
        /// Solenoid content
        /// </summary>
        private string solenoid;

        /// <summary>
        /// Solenoid visibility
        /// </summary>
        private Visibility solenoidVisibility;

        /// <summary>
        /// Solenoid label
        /// </summary>
        private string label;

        /// <summary>
        /// Solenoid status
        /// </summary>
        private string status;

        /// <summary>
        /// Solenoid back color
        /// </summary>
        private Brush backColor;

        #endregion

        #region <<< Constructor >>>

        /// <summary>
        /// Defaults: index -1 until a caller assigns one, empty texts, visible, and a green
        /// background. StateEnabled keeps its default false, so the state button starts disabled.
        /// Brushes.Green is a shared frozen brush, so a new color must be a new brush passed to
        /// BackColor rather than a change to this one.
        /// </summary>
        public SolenoidModel()
        {
            this.index = -1;
            this.state = string.Empty;
            this.solenoid = string.Empty;
            this.solenoidVisibility = Visibility.Visible;
            this.label = string.Empty;
            this.status = string.Empty;
            this.backColor = Brushes.Green;
        }
        #endregion

        #region <<< Public properties >>>

        /// <summary>
        /// Property to get/set index of solenoid
        /// </summary>
        public int Index
        {
            get { return this.index; }

            set
            {
                // MVVM Light's Set raises PropertyChanged only when the value changes; the other
                // properties follow the same pattern.
                Set<int>("Index", ref this.index, value);
            }
        }

        /// <summary>
        /// Property to get/set state of solenoid
        /// </summary>
        public string State
        {
            get { return this.state; }

            set
            {
                Set<string>("State", ref this.state, value);
            }
        }

        /// <summary>
        /// Property to get/enable state button
        /// </summary>
        public bool StateEnabled
        {
            get { return this.stateEnabled; }

            set
            {
                // Controls whether the view enables this solenoid's state button; it starts as
                // false.
                Set<bool>("StateEnabled", ref this.stateEnabled, value);
            }
        }

        /// <summary>
        /// Property to get/set solenoid 
        /// </summary>
        public string Solenoid
        {
            get { return this.solenoid; }

            set
            {
                Set<string>("Solenoid", ref this.solenoid, value);
            }
        }

        /// <summary>
        /// Property to get/set solenoid visibility
        /// </summary>
        public Visibility SolenoidVisibility
        {
            get { return this.solenoidVisibility; }

            set
            {
                // Lets a caller hide a solenoid row without removing it; the constructor makes it
                // visible.
                Set<Visibility>("SolenoidVisibility", ref this.solenoidVisibility, value);
            }
        }

        /// <summary>
        /// Property to get/set label 
        /// </summary>
        public string Label
        {
            get { return this.label; }

            set
            {
                Set<string>("Label", ref this.label, value);
            }
        }

        /// <summary>
        /// Property to get/set status 
        /// </summary>
        public string Status
        {
            get { return this.status; }

            set
            {
                Set<string>("Status", ref this.status, value);
            }
        }

        /// <summary>
        /// Property to get/set back color
        /// </summary>
        public Brush BackColor
        {
            get { return this.backColor; }

            set
            {
                // Replacing the brush raises PropertyChanged, so the bound background updates.
                Set<Brush>("BackColor", ref this.backColor, value);
            }
        }
        #endregion
    }
}
