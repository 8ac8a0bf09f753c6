/*
 * Fields of a custom control: a rotation angle, a timer, and a volatile counter.
 */
using System.ComponentModel;
using System.Windows.Forms;

internal sealed class SpinnerControl : Control
{
    private int angle;

    private volatile int activeCount;
    private IContainer components;
    private Timer timer;
}
