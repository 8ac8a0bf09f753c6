using System.Collections.Generic;
using System;
using System.Reflection;

sealed class MethodCache
{
    private int _requestCount;

    private Dictionary<int, CacheEntry> _entries;
    private List<CacheEntry> _candidates;

    public MethodCache()
    {
        _entries = new Dictionary<int, CacheEntry>();
    }

    public IInvokable Lookup(int handle, MethodBase method)
    {
        CacheEntry entry;
        if (_entries.TryGetValue(handle, out entry))
        {
            if (entry.cachedValue != null)
            {
                entry.hitCount++;
                return entry.cachedValue;
            }
            else if (entry.usesTypeCache)
            {
                IInvokable result;
                if (entry.typeCache.TryGetValue(method.DeclaringType, out result))
                {
                    entry.hitCount++;
                    return result;
                }
            }
        }

        return default(IInvokable);
    }

    // keep track of how many times a particular set of parameters is requested.  Use this hit count to determine which generated
    // objects to keep and which to wipe out during cleanup
    public void Store(int handle, MethodBase method, IInvokable value)
    {
        if (++_requestCount > 500)
        {
            _requestCount = 0;
            Purge();
        }

        CacheEntry entry;
        if (!_entries.TryGetValue(handle, out entry))
        {
            _entries.Add(handle, entry = new CacheEntry(handle));
        }

        if (value.IsFrozen)
        {
            entry.usesTypeCache = true;
            if (entry.typeCache == null)
            {
                entry.typeCache = new Dictionary<Type, IInvokable>();
            }
            entry.typeCache.Add(method.DeclaringType, value);
        }
        else
        {
            entry.cachedValue = value;
        }
    }

    /// <summary>
    /// Remove objects from the collection that do not have enough hits to be considered acceptable to keep
    /// </summary>
    private void Purge()
    {
        // Total Quantity of Parameters
        int total = _entries.Count;

        // Drop the previous candidates that had no hits since they were picked
        if (_candidates != null)
        {
            foreach (var candidate in _candidates)
            {
                if (candidate.hitCount == candidate.snapshotCount)
                {
                    _entries.Remove(candidate.handleKey);
                }
                else
                {
                    candidate.ageCount++;
                    candidate.snapshotCount = 0;
                }
            }
        }

        // Pick up to 20% of the entries, but no more than 1000, as the next candidates
        int limit = Convert.ToInt32((total * 20) / 100.0);

        if (limit > 1000)
        {
            limit = 1000;
        }

        _candidates = new List<CacheEntry>(limit);

        foreach (var entry in _entries.Values)
        {
            if (_candidates.Count >= limit)
            {
                break;
            }

            if (entry.ageCount > 3)
            {
                continue;
            }

            if (entry.snapshotCount == 0)
            {
                entry.snapshotCount = entry.hitCount;
                _candidates.Add(entry);
            }
        }
    }

    private sealed class CacheEntry
    {
        internal int handleKey;
        internal long hitCount;
        internal long snapshotCount;
        internal long ageCount;
        internal IInvokable cachedValue;
        internal bool usesTypeCache;
        internal Dictionary<Type, IInvokable> typeCache;

        public CacheEntry(int handle)
        {
            handleKey = handle;
        }
    }
}
