using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    partial class FormDeactivate
    {
        private Button _closeButton;
        private Button _deactivateButton;
        private Label _deactivationNumberLabel;
        private TextBox _deactivationNumberTextBox;
        private ControlBusyAnimation _deactivationProcessControlBusyAnimation;
        private TableLayoutPanel _groupTableLayoutPanel;

        /// <summary>
        /// Deactivate and Close, the deactivation number (shown once the licence is deactivated) and the busy animation.
        /// </summary>
        private void InitializeComponent()
        {
            this._deactivationNumberLabel = new Label { Text = "Deactivate the licence of this computer.", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(360, 40) };
            this._deactivationNumberTextBox = new TextBox { Location = new System.Drawing.Point(12, 56), Width = 360, ReadOnly = true, Visible = false };
            this._deactivationProcessControlBusyAnimation = new ControlBusyAnimation { Location = new System.Drawing.Point(12, 92), Size = new System.Drawing.Size(24, 24), Visible = false };
            this._deactivateButton = new Button { Text = "Deactivate", Location = new System.Drawing.Point(206, 124), Width = 80 };
            this._closeButton = new Button { Text = "Close", Location = new System.Drawing.Point(292, 124), Width = 80 };
            this._deactivateButton.Click += this.DeactivateButton_Click;
            this._closeButton.Click += (s, e) => this.Close();
            this.Controls.AddRange(new Control[] { this._deactivationNumberLabel, this._deactivationNumberTextBox, this._deactivationProcessControlBusyAnimation, this._deactivateButton, this._closeButton });
            this.ClientSize = new System.Drawing.Size(384, 160);
            this.Text = "Deactivate";
        }
    }
}
