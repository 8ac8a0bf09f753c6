using System;
using System.Windows.Forms;

namespace Dorvodor.Registration.Gui
{
    public partial class FormUpdateSoftware: Form
    {
        private System.ComponentModel.IContainer components;
        private Button _button1;
        private ProgressBar _progressBar1;
        private Button _button2;
        private TextBox _textBox1;
        private Button _button3;
        private Button _button4;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cancel (_button1), OK (_button2), Update (_button3), Continue (_button4), the progress bar and the message.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._button1 = new Button { Text = "Cancel", Location = new System.Drawing.Point(296, 128), Size = new System.Drawing.Size(80, 26) };
            this._button2 = new Button { Text = "OK", Location = new System.Drawing.Point(296, 128), Size = new System.Drawing.Size(80, 26), Visible = false };
            this._button3 = new Button { Text = "Update", Location = new System.Drawing.Point(206, 128), Size = new System.Drawing.Size(80, 26), Visible = false };
            this._button4 = new Button { Text = "Continue", Location = new System.Drawing.Point(296, 128), Size = new System.Drawing.Size(80, 26), Visible = false };
            this._progressBar1 = new ProgressBar { Location = new System.Drawing.Point(12, 96), Size = new System.Drawing.Size(364, 20), Visible = false };
            this._textBox1 = new TextBox { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(364, 76), Multiline = true, ReadOnly = true, BorderStyle = BorderStyle.None };
            this._button1.Click += (s, e) => _cancelEvent?.Invoke(this, EventArgs.Empty);
            this._button2.Click += (s, e) => this.CloseView();
            this._button3.Click += (s, e) => _startUpdateEvent?.Invoke(this, EventArgs.Empty);
            this._button4.Click += (s, e) => this.CloseView();
            this.Controls.AddRange(new Control[] { this._textBox1, this._progressBar1, this._button1, this._button2, this._button3, this._button4 });
            this.ClientSize = new System.Drawing.Size(388, 166);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Software Update";
            this.FormClosed += (s, e) => _disconnectEventsEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
