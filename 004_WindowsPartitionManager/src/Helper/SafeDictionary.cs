/*
 * Wraps a ConcurrentDictionary so that looking up an absent key through the indexer or Get yields
 * the value type's default (null for reference types) instead of throwing. Every read and write
 * goes to the single inner dictionary that a constructor creates, so threads that share an
 * instance share that one store and get its per-call atomicity. TryGetValue and Get also turn any
 * exception from the lookup into a false result with a default value.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WindowsPartitionManager.Helper;

/// <summary>
///     当key不存在时，返回null，不会抛出异常
/// </summary>
/// <typeparam name="TKey"></typeparam>
/// <typeparam name="TValue"></typeparam>
public class SafeDictionary<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
{
    private readonly object lockObject = new();
    /// <summary>
    /// This is the only backing store: every member below delegates to it, and it is assigned once
    /// in a constructor.
    /// </summary>
    private readonly ConcurrentDictionary<TKey, TValue> mInnerDictionary;

    public bool IsReadOnly
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => true;
    }

    public int Count
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => mInnerDictionary.Count;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SafeDictionary()
    {
        mInnerDictionary = new();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SafeDictionary(IEqualityComparer<TKey> comparer)
    {
        // Keys are matched with the given comparer, so StringComparer.OrdinalIgnoreCase, for
        // example, makes "C:" and "c:" one entry.
        mInnerDictionary = new(comparer);
    }

    // 索引器
    public TValue this[TKey key]
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            // A missing key falls through to default, which is null for a reference type or 0 for
            // int, so a stored default looks the same as an absent key here; use ContainsKey or
            // TryGetValue to tell them apart.
            if (mInnerDictionary.TryGetValue(key, out var value))
                return value;
            return default;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set => mInnerDictionary[key] = value;
    }

    public IEnumerable<TKey> Keys
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => mInnerDictionary.Keys;
    }

    public IEnumerable<TValue> Values
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get => mInnerDictionary.Values;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool ContainsKey(TKey key)
    {
        return mInnerDictionary.ContainsKey(key);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryAdd(TKey key, TValue value)
    {
        // Returns false and leaves the stored value unchanged when the key already exists.
        return mInnerDictionary.TryAdd(key, value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryGetValue(TKey key, out TValue value)
    {
        bool functionReturnValue = false;

        try
        {
            // Any exception from the lookup, such as the inner dictionary rejecting a null key, is
            // caught below, and the method then reports false with a default value.
            functionReturnValue = mInnerDictionary.TryGetValue(key, out value);
        }
        catch (Exception)
        {
            value = default;
        }

        return functionReturnValue;
    }

    /// <summary>
    ///     取值，key不存在时返回默认值
    /// </summary>
    public TValue Get(TKey key)
    {
        // The success flag is discarded, so Get returns default both for a missing key and for a
        // failed lookup.
        TryGetValue(key, out TValue value);
        return value;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool TryRemove(TKey key, out TValue value)
    {
        // Returns false with a default value when the key is absent.
        return mInnerDictionary.TryRemove(key, out value);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        // Enumerating the concurrent dictionary does not throw if other threads change it at the
        // same time.
        return mInnerDictionary.GetEnumerator();
    }

    // 显式实现 IEnumerable
    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    // 增加 Clear 方法
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Clear()
    {
        mInnerDictionary.Clear();
    }
}
