/*
 * Builds every combination of a fixed length from a list, keeping the list's order and never using
 * one position twice. CalculateUniqueCombinationsOfLength checks the length and starts
 * RegressiveLoop. Each recursion level fills one slot of a shared buffer, and the buffer is copied
 * out each time it is full.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class CombinationHelper
{
	private static void RegressiveLoop<T>(int start, int loopCounter, int elementsInCombination, List<T> elements, List<T> previous = null, List<List<T>> combinations = null)
	{
		if (combinations == null)
		{
			combinations = new List<List<T>>();
		}
		if (previous == null)
		{
			previous = new List<T>();
		}
		// All slots are filled, so a copy is added, since later branches overwrite the buffer.
		if (loopCounter == elementsInCombination)
		{
			List<T> item = new List<T>(previous);
			combinations.Add(item);
			return;
		}
		while (previous.Count <= loopCounter)
		{
			previous.Add(default(T));
		}
		// Starting at start keeps the chosen indices strictly increasing. For example, choosing 2
		// from [a,b,c] yields [a,b], [a,c] and [b,c].
		for (int i = start; i < elements.Count; i++)
		{
			previous[loopCounter] = elements[i];
			CombinationHelper.RegressiveLoop<T>(i + 1, loopCounter + 1, elementsInCombination, elements, previous, combinations);
		}
	}

	public static List<List<T>> CalculateUniqueCombinationsOfLength<T>(int length, List<T> elements)
	{
		// A length greater than the element count returns null rather than an empty list, while
		// length 0 yields one empty combination.
		if (length > elements.Count)
		{
			return null;
		}
		List<List<T>> list = new List<List<T>>();
		CombinationHelper.RegressiveLoop<T>(0, 0, length, elements, null, list);
		return list;
	}
}
