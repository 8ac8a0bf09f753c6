/*
 * Formats an injector classification code as it is typed. KeyDown blocks every key except top-row
 * digits and a few editing keys. KeyUp strips all dashes, reinserts them at fixed positions, moves
 * the caret past any dash added before it, and enables the test start once the code is complete.
 */
using System.Windows.Controls;
using System.Windows.Input;

using Dorvodor.Hds.Plugin.Base.Entities;
using Dorvodor.Hds.Plugin.Mbe.ViewModel;


namespace Dorvodor.Hds.Plugin.Mbe.View
{
    /// <summary>
    /// Interaction logic for InjectorClassificationCodeView.xaml
    /// </summary>
    [PluginView( FormId.InjectorClassificationCode )]
    public partial class InjectorClassificationCodeView
    {
        #region Fields

        /// <summary>
        /// Insert positions in the dashed string, applied in ascending order, so each one already
        /// counts the dashes inserted before it; 14 digits become 1-3-3-2-5 digit groups.
        /// </summary>
        private readonly int[] codeDashPositions = {1, 5, 9, 12};
        /// <summary>
        /// Keeps the box being edited so AddDash can compare against its text before it is
        /// overwritten.
        /// </summary>
        private TextBox textBox;

        #endregion Fields

        #region Constructors

        public InjectorClassificationCodeView()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public InjectorClassificationCodeViewModel ViewModel => (InjectorClassificationCodeViewModel) DataContext;

        #endregion Properties

        private void ClassificationCode_KeyDown( object sender, KeyEventArgs e )
        {
            switch ( e.Key )
            {
                case Key.Back:
                case Key.Return:
                case Key.Subtract:
                case Key.Decimal:
                    break;
                
                default:
                    // Keys outside D0 to D9 are swallowed, which also blocks the numeric keypad
                    // digits.
                    if ( e.Key < Key.D0 || e.Key > Key.D9 )
                    {
                        e.Handled = true;
                    }

                    break;
            }
        }

        private void ClassificationCode_KeyUp( object sender, KeyEventArgs e )
        {
            textBox = sender as TextBox;
            var startPosition = textBox.SelectionStart;
            var code = textBox.Text.Replace( "-", string.Empty );

            ValidateCodeString( ref startPosition, ref code, codeDashPositions );

            textBox.Text = code;
            textBox.SelectionStart = startPosition;

            // 18 is 14 digits plus the four dashes.
            ViewModel.StartTestEnabled = code.Length == 18;
        }

        private void ValidateCodeString( ref int startPosition, ref string code, int[] dashPositions )
        {
            foreach ( var dashPosition in dashPositions )
            {
                AddDash( ref startPosition, ref code, dashPosition );
            }
        }

        private void AddDash( ref int startPosition, ref string code, int dashPosition )
        {
            if ( code.Length > dashPosition )
            {
                code = code.Insert( dashPosition, "-" );
                var textBoxContents = textBox.Text;

                // Compares against the old text. For example, typing "12" into an empty box leaves
                // the caret at 2; code becomes "1-2", old text[1] is '2' and the caret is past
                // position 1, so the caret moves to 3, after the '2'.
                if ( textBoxContents.Length < dashPosition + 1 || (textBoxContents[ dashPosition ] != '-' && startPosition > dashPosition) )
                {
                    startPosition++;
                }
            }
        }
    }
}
