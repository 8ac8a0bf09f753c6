using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Dorvodor.Registration.Gui.Tests")]
