/*
 * Fields of a standalone browser form with back, forward and close buttons, a start URI, and
 * loading, navigating and closing flags.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

internal sealed class BrowserWindow : Form
{
    private bool loaded;
    private bool navigating;
    private bool closing;
    private Uri startUri;
    private IContainer components;
    private WebBrowser browser;
    private Button backButton;
    private Button forwardButton;
    private Button closeButton;
}
