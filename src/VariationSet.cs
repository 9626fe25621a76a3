/*
 * A serializable list of variants that returns random picks, by default never the same index twice
 * in a row. SpriteSet fixes the type to sprites, and IsNullOrEmpty treats a null set, a null list
 * and an empty list alike.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpriteSet : VariationSet<Sprite>
{
    public SpriteSet(List<Sprite> items) => this.items = items;
}

public static class VariationSetExtensions
{
    public static bool IsNullOrEmpty<T>(this VariationSet<T> variationSet)
    {
        if (variationSet == null)
        {
            return true;
        }

        if (variationSet.items == null)
        {
            return true;
        }

        if (variationSet.items.Count == 0)
        {
            return true;
        }

        return false;
    }
}

public abstract class VariationSet<T> // abstract <- cannot instantiate directly
{
    [SerializeField] public List<T> items;

    public T Random(bool excludeLastPick = true)
    {
        if (items.Count == 0)
        {
            return default(T); // if items has no items
        }

        // With one item, exclusion is turned off; otherwise the reroll loop would never end.
        if (items.Count == 1)
        {
            excludeLastPick = false; // if items has only one item
        }

        // Rerolls until index differs from lastIndex; with three items, each roll has a 2/3 chance
        // to succeed.
        do
        {
            index = RandomIndex;
        } while (excludeLastPick && (index == lastIndex));

        return items[lastIndex = index];
    }

    public int Count => items.Count;

    public int RandomIndex => UnityEngine.Random.Range(0, Count);


    int index;

    /// <summary>
    /// -1 matches no index, so the first pick is never rerolled.
    /// </summary>
    int lastIndex = -1;
}
