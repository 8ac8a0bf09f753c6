/*
 * Browser dialog subclass that holds UpdateResults from the registration API.
 */
using Dorvodor.Registration.Api;
using System.ComponentModel;
using System.Windows.Forms;

internal sealed class UpdateDialog : BrowserDialog
{
    private UpdateResults updateResults;

    private IContainer components;
}
