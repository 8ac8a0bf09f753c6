[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Cyvivia.ReaderSvg.Tests")]
