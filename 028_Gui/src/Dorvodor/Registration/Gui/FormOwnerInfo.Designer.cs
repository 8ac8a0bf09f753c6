using System.Windows.Forms;
using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    partial class FormOwnerInfo
    {
        private System.ComponentModel.IContainer components;
        private Label _label1;
        private Label _label2;
        private Label _label3;
        private Label _label4;
        private Label _label5;
        private TextBox _textBox1;
        private TextBox _textBox2;
        private Label _label6;
        private TextBox _textBox3;
        private Label _label7;
        private Label _label8;
        private TextBox _textBox4;
        private Label _label9;
        private TextBox _textBox5;
        private Label _label10;
        private TextBox _textBox6;
        private Label _label11;
        private TextBox _textBox7;
        private Label _label12;
        private TextBox _textBox8;
        private Label _label13;
        private TextBox _textBox9;
        private Label _label14;
        private Label _label15;
        private Label _label16;
        private Label _label17;
        private Label _label18;
        private Label _label19;
        private Label _label20;
        private Label _label21;
        private Label _label22;
        private Label _label23;
        private Label _label24;
        private TextBox _textBox10;
        private Label _label25;
        private ComboBox _countryComboBox;
        private BindingSource _countryBindingSource;
        private BackArrow _backArrow;
        private NextArrow _nextArrow;
        private TableLayoutPanel _tableLayoutPanel1;
        private FlowLayoutPanel _flowLayoutPanel1;
        private FlowLayoutPanel _flowLayoutPanel2;
        private FlowLayoutPanel _flowLayoutPanel3;
        private FlowLayoutPanel _flowLayoutPanel4;
        private FlowLayoutPanel _flowLayoutPanel5;
        private FlowLayoutPanel _flowLayoutPanel6;
        private FlowLayoutPanel _flowLayoutPanel7;
        private FlowLayoutPanel _flowLayoutPanel8;
        private FlowLayoutPanel _flowLayoutPanel9;
        private FlowLayoutPanel _flowLayoutPanel10;
        private FlowLayoutPanel _flowLayoutPanel11;
        private FlowLayoutPanel _flowLayoutPanel12;
        private FlowLayoutPanel _flowLayoutPanel13;
        private FlowLayoutPanel _flowLayoutPanel14;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The title (_label1), the owner's fields _textBox1.._textBox10 each under its label, the country list and the arrows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._label1 = new Label { Text = "Owner information", AutoSize = true, Location = new System.Drawing.Point(12, 12) };
            this._label25 = new Label { Text = "Country *", AutoSize = true, Location = new System.Drawing.Point(12, 40) };
            this._countryBindingSource = new BindingSource(this.components) { DataSource = _countrySelection.AllCountries };
            this._countryComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(160, 36), Width = 220, DisplayMember = "Key", ValueMember = "Value", DataSource = this._countryBindingSource };
            var labels = new[] { "Company name *", "Contact name *", "Address *", "Address 2", "City *", "State or region", "Postal code *", "Phone", "Email *", "Confirm email *" };
            var boxes = new[] { this._textBox1 = new TextBox(), this._textBox2 = new TextBox(), this._textBox3 = new TextBox(), this._textBox4 = new TextBox(), this._textBox5 = new TextBox(), this._textBox6 = new TextBox(), this._textBox7 = new TextBox(), this._textBox8 = new TextBox(), this._textBox9 = new TextBox(), this._textBox10 = new TextBox() };
            var fieldLabels = new[] { this._label2 = new Label(), this._label3 = new Label(), this._label4 = new Label(), this._label5 = new Label(), this._label6 = new Label(), this._label7 = new Label(), this._label8 = new Label(), this._label9 = new Label(), this._label10 = new Label(), this._label11 = new Label() };
            for (int i = 0; i < boxes.Length; i++)
            {
                fieldLabels[i].Text = labels[i];
                fieldLabels[i].AutoSize = true;
                fieldLabels[i].Location = new System.Drawing.Point(12, 72 + i * 28);
                boxes[i].Location = new System.Drawing.Point(160, 68 + i * 28);
                boxes[i].Width = 220;
                boxes[i].MaxLength = 50;
                boxes[i].TextChanged += this.Field_Changed;
                this.Controls.Add(fieldLabels[i]);
                this.Controls.Add(boxes[i]);
            }
            this._label12 = new Label { Location = new System.Drawing.Point(12, 352), Size = new System.Drawing.Size(368, 20) };
            this._backArrow = new BackArrow { Location = new System.Drawing.Point(12, 380) };
            this._nextArrow = new NextArrow { Location = new System.Drawing.Point(356, 380) };
            this._countryComboBox.SelectedIndexChanged += this.Field_Changed;
            this._backArrow.Click += (s, e) => this.DialogResult = DialogResult.Retry;
            this._nextArrow.Click += this.NextArrow_Click;
            this.Controls.AddRange(new Control[] { this._label1, this._label25, this._countryComboBox, this._label12, this._backArrow, this._nextArrow });
            this.ClientSize = new System.Drawing.Size(392, 416);
            this.Text = "Owner Information";
        }
    }
}
