/*
 * Fields of a splash form that also serves as an IDialogHost: title and message labels, five
 * picture boxes, a DispatcherTimer, and a list of colors with a current index.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Threading;

internal class AnimatedSplashForm : Form, IDialogHost
{
    protected readonly IDialogHost host;
    private string title;
    private readonly DispatcherTimer animationTimer;
    private string message;
    private List<Color> colors;
    private int colorIndex;
    private IContainer components;
    private Label titleLabel;
    private Label messageLabel;
    private PictureBox pictureBox1;
    private PictureBox pictureBox2;
    private PictureBox pictureBox3;
    private PictureBox pictureBox4;
    private PictureBox pictureBox5;
}
