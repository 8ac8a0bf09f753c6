using System.Windows.Forms;

using Dorvodor.Registration.Api;

namespace Dorvodor.Registration.Gui
{
    partial class FormLanguage
    {
        private System.ComponentModel.IContainer components;
        private Label _languageLabel;
        private Panel _panel1;
        private NextArrow _nextArrow;
        private TableLayoutPanel _tableLayoutPanel1;
    }
}
