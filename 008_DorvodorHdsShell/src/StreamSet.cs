/*
 * Keeps a list of streams together with an index marking the current one.
 */
using System.Collections.Generic;
using System.IO;

internal class StreamSet
{
    private int _currentIndex;
    private List<Stream> _streams;
}
