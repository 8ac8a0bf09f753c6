/*
 * A splash form that adds only a components container to AnimatedSplashForm.
 */
using System.ComponentModel;

internal sealed class SplashForm : AnimatedSplashForm
{
    private IContainer components;
}
