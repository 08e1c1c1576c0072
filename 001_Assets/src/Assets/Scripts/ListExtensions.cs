using System.Collections.Generic;
using UnityEngine;

// extension methods for lists
public static class ListExtensions
{
	// puts the elements in random order
	public static void Shuffle<T>(this IList<T> _list)
	{
		for (int i = _list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T tmp = _list[i];
			_list[i] = _list[j];
			_list[j] = tmp;
		}
	}
}
