/*
 * Maps integer keys to evaluators, holding either one shared evaluator per key or one per
 * declaring type of the called method. Lookup counts a hit on each successful return, and Store
 * adds entries, running Trim first on every 501st call. Trim evicts the entries sampled last time
 * whose hit count has not moved since then. It then samples up to a fifth of the entries, at most
 * 1000, for the next round.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Caches evaluators by key and periodically evicts entries that are no longer used.
/// </summary>
internal sealed class MethodCallCache
{
    /// <summary>
    /// Counts Store calls since the last trim and is reset to zero once it passes 500.
    /// </summary>
    private int storeCount;
    private Dictionary<int, MethodCallCache.CacheEntry> entries;
    /// <summary>
    /// Entries marked at the last trim and checked for new hits at the next one; null until the
    /// first trim.
    /// </summary>
    private List<MethodCallCache.CacheEntry> sample;
    public MethodCallCache()
    {
        entries = new Dictionary<int, MethodCallCache.CacheEntry>();
    }

    /// <summary>
    /// Returns the cached evaluator for the specified key and method, otherwise returns null.
    /// </summary>
    /// <param name="key">The key to be matched.</param>
    /// <param name="method">The method whose declaring type selects a type-specific evaluator.</param>
    public IEvaluator Lookup(int key, MethodBase method)
    {
        IEvaluator result = default(IEvaluator);
        MethodCallCache.CacheEntry entry;
        bool found = entries.TryGetValue(key, out entry);
        if (found)
        {
            // A shared evaluator takes precedence over any type-specific ones under the same key.
            bool hasValue = entry.cachedValue != null;
            if (hasValue)
            {
                entry.hitCount++;
                result = entry.cachedValue;
            }
            else if (entry.hasOverloads)
            {
                IEvaluator overload;
                bool foundOverload = entry.overloadsByType.TryGetValue(method.DeclaringType, out overload);
                if (foundOverload)
                {
                    entry.hitCount++;
                    result = overload;
                }
            }
        }
        // Null when the key is unknown or no evaluator matches the declaring type; no hit is
        // counted then.
        return result;
    }

    /// <summary>
    /// Adds the specified evaluator with the given key and method.
    /// </summary>
    /// <param name="key">The key to be added.</param>
    /// <param name="method">The method whose declaring type keys a type-specific evaluator.</param>
    /// <param name="evaluator">The evaluator to be added.</param>
    public void Store(int key, MethodBase method, IEvaluator evaluator)
    {
        int count = ++this.storeCount;
        bool trimDue = count > 500;
        if (trimDue)
        {
            this.storeCount = 0;
            this.Trim();
        }
        MethodCallCache.CacheEntry entry;
        bool missing = !this.entries.TryGetValue(key, out entry);
        if (missing)
        {
            entry = new MethodCallCache.CacheEntry(key);
            this.entries.Add(key, entry);
        }
        // Ready evaluators are stored per declaring type, and Add throws if that type already has
        // one under this key; other evaluators overwrite the shared slot.
        bool typeSpecific = evaluator.IsReady;
        if (typeSpecific)
        {
            entry.hasOverloads = true;
            bool noOverloads = entry.overloadsByType == null;
            if (noOverloads)
            {
                entry.overloadsByType = new Dictionary<Type, IEvaluator>();
            }
            entry.overloadsByType.Add(method.DeclaringType, evaluator);
        }
        else
        {
            entry.cachedValue = evaluator;
        }
    }
    private void Trim()
    {
        // Taken before eviction, so the new sample size reflects the count before this trim.
        int count = this.entries.Count;
        bool hasSample = this.sample != null;
        if (hasSample)
        {
            foreach (MethodCallCache.CacheEntry entry in this.sample)
            {
                // A hit count unchanged since sampling, including zero hits, means no Lookup
                // returned this entry in the interval.
                bool unused = entry.hitCount == entry.lastHitMark;
                if (unused)
                {
                    this.entries.Remove(entry.key);
                }
                else
                {
                    entry.age += 1L;
                    entry.lastHitMark = 0L;
                }
            }
        }
        // For example, 3000 entries give 600, while 8000 give 1600, which is then capped to 1000
        // below.
        int capacity = Convert.ToInt32((double)count * 20.0 / 100.0);
        bool overLimit = capacity > 1000;
        if (overLimit)
        {
            capacity = 1000;
        }
        this.sample = new List<MethodCallCache.CacheEntry>(capacity);
        foreach (MethodCallCache.CacheEntry entry in this.entries.Values)
        {
            bool full = this.sample.Count >= capacity;
            if (full)
            {
                break;
            }
            // Entries that have survived more than three trims are no longer sampled, so they are
            // never evicted.
            bool tooOld = entry.age > 3L;
            if (tooOld)
            {
                continue;
            }
            bool unmarked = entry.lastHitMark == 0L;
            if (unmarked)
            {
                entry.lastHitMark = entry.hitCount;
                this.sample.Add(entry);
            }
        }
    }
    /// <summary>
    /// Per-key record: Lookup raises hitCount, and Trim maintains lastHitMark and age.
    /// </summary>
    private sealed class CacheEntry
    {
        internal int key;
        internal long hitCount;
        internal long lastHitMark;
        internal long age;
        internal IEvaluator cachedValue;
        internal bool hasOverloads;
        internal Dictionary<Type, IEvaluator> overloadsByType;
        public CacheEntry(int key)
        {
            this.key = key;
        }
    }
}
