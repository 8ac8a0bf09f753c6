/*
 * The base wizard page form. It holds a logo on the right, a one-column scrolling table that
 * derived pages fill with their controls, and a Next button. Next has DialogResult OK, so clicking
 * it closes the form with OK when it is shown modally. GetView returns the view given to the
 * constructor; the parameterless constructor passes null.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal partial class WizardView : System.Windows.Forms.Form, IWizardView
    {
        protected readonly IWizardView _view;
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.PictureBox pictureLogo;
        protected System.Windows.Forms.TableLayoutPanel tableLayoutMain;
        /// <summary>
        /// Protected internal, so derived pages and other types in this assembly can enable,
        /// disable or relabel Next.
        /// </summary>
        protected internal System.Windows.Forms.Button btnNext;

        public WizardView() : this(null)
        {
        }

        /// <summary>
        /// The logo, the main layout that the pages fill and Next (leads on).
        /// </summary>
        public WizardView(IWizardView view)
        {
            _view = view;
            components = new System.ComponentModel.Container();
            pictureLogo = new System.Windows.Forms.PictureBox { Image = DeactivationWizard.LogoImage, Location = new System.Drawing.Point(312, 12), Size = new System.Drawing.Size(60, 50), SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom };
            // Only one column, so each control that a derived page adds goes into the next row.
            // AutoScroll lets long pages scroll within the 290 by 160 area.
            tableLayoutMain = new System.Windows.Forms.TableLayoutPanel { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(290, 160), ColumnCount = 1, AutoScroll = true };
            btnNext = new System.Windows.Forms.Button { Text = "Next", Location = new System.Drawing.Point(292, 184), DialogResult = System.Windows.Forms.DialogResult.OK };
            Controls.AddRange(new System.Windows.Forms.Control[] { pictureLogo, tableLayoutMain, btnNext });
            ClientSize = new System.Drawing.Size(384, 220);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        }

        public IWizardView GetView() => _view;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the container that holds this form's components, then lets the base
                // form dispose its controls.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
