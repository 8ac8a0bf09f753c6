/*
 * A wizard page with a language label and a panel, plus constants for radio button size and
 * spacing and a scroll bar width.
 */
namespace Dorvodor.Registration.Gui.Forms
{
    internal class WizardViewLanguage : WizardView
    {
        private const int RadioButtonWidth = 12;
        private const int RadioButtonHeight = 12;
        private const int RadioButtonSpace = 24;
        private const int ScrollBarWidth = 500;
        private bool _onSelecting;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbLanguage;
        private System.Windows.Forms.Panel panelLaguages;
    }
}
