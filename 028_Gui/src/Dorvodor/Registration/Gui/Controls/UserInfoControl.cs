/*
 * A user control for one labelled input field. It combines a label, a required marker, a text box
 * and a combo box in table and flow layout panels. Its properties cover the text, the colour, the
 * read-only state, password masking and maximum length, plus a string key-value data source with
 * display and value members. A ValueChanged event is offered to the designer.
 */
namespace Dorvodor.Registration.Gui.Controls
{
    internal class UserInfoControl : System.Windows.Forms.UserControl
    {
        private string _text;
        private bool _required;
        private bool _readOnly;
        private System.Drawing.Color _foreColor;
        private string _displayMember;
        private bool _unknownLabelColor;
        private System.EventHandler _onValueChanged;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Protected, so derived controls can add their own rows to this table.
        /// </summary>
        protected System.Windows.Forms.TableLayoutPanel tableData;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Label labelRequired;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.ComboBox comboBox;

        /// <summary>
        /// Browsable together with the category lists this event in the designer's property grid
        /// under UserInfoControls.
        /// </summary>
        [System.ComponentModel.Category("UserInfoControls")]
        [System.ComponentModel.Description("Alerts user to a value that changed on the control.")]
        [System.ComponentModel.Browsable(true)]
        public event System.EventHandler ValueChanged;

        [System.ComponentModel.Category("UserInfoControls")]
        public bool Required
        {
            get; set;
        }

        /// <summary>
        /// The attributes keep Text visible, serialized and bindable in the designer, even though
        /// it is overridden here.
        /// </summary>
        [System.ComponentModel.Category("UserInfoControls")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Bindable(true)]
        public override string Text
        {
            get; set;
        }

        /// <summary>
        /// As an auto-property it keeps its own value and does not call the base Control's
        /// ForeColor.
        /// </summary>
        public override System.Drawing.Color ForeColor
        {
            get; set;
        }

        [System.ComponentModel.Category("UserInfoControls")]
        public bool ReadOnly
        {
            get; set;
        }

        [System.ComponentModel.Category("UserInfoControls")]
        public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> DataSource
        {
            get; set;
        }

        [System.ComponentModel.Category("UserInfoControls")]
        public string DisplayMember
        {
            get; set;
        }

        [System.ComponentModel.Category("UserInfoControls")]
        public string ValueMember
        {
            get; set;
        }

        [System.ComponentModel.Category("UserInfoControls")]
        public string Value
        {
            get; set;
        }

        public bool UseSystemPasswordChar
        {
            get; set;
        }

        public int MaxLength
        {
            get; set;
        }

        private bool SelectionMode { get; }
    }
}
