/*
 * Packs a set of animal types into a ulong bitmask, one bit per type, and keeps the source array
 * beside it. Equality and hashing look only at the bitmask. Combinations built from the same types
 * in any order, or with repeats, therefore compare equal and hash alike, so the struct can serve
 * as a dictionary key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public struct AnimalCombination : IEquatable<AnimalCombination>
{
	private ulong _combination;
	private AnimalType[] _includedTypes;

	public AnimalCombination( ulong combination, AnimalType[] includedTypes )
	{
		_combination = combination;
		_includedTypes = includedTypes;
	}
	public AnimalCombination( List<AnimalType> includedTypes )
	{
		_combination = AnimalTypeListToCombination( includedTypes );
		_includedTypes = includedTypes.ToArray();
	}
	public AnimalCombination( AnimalType[] includedTypes )
	{
		_combination = AnimalTypeListToCombination( includedTypes );
		_includedTypes = includedTypes;
	}

	public ulong Combination { get { return _combination; } }
	public AnimalType[] IncludedTypes { get { return _includedTypes; } }
	
	public bool Equals( AnimalCombination other )
	{
		if( other.Combination == Combination )
		{
			return true;
		}
		return false;
	}
	
	public override bool Equals( object obj )
	{
		if( obj == null )
		{
			return false;
		}
		
		AnimalCombination other;
		try
		{
			other = (AnimalCombination)obj;
		}
		catch
		{
			return false;
		}
		
		return Equals( other );
	}
	
	public override int GetHashCode()
	{
		return Combination.GetHashCode();
	}
	
	public static ulong AnimalTypeToCombination( AnimalType type )
	{
		// Shifts 1 left by the type's numeric value, so a type with value 3 gives 8. C# takes a
		// ulong shift count modulo 64, so only values 0 to 63 give distinct bits.
		return (ulong)1 << (int)type;
	}
	
	public static ulong AnimalTypeListToCombination( AnimalType[] types )
	{
		ulong result = 0;
		
		// ORing makes repeats harmless: types with values 2, 0 and 2 give 4 | 1 = 5.
		foreach( AnimalType animalType in types )
		{
			result = result | AnimalCombination.AnimalTypeToCombination( animalType );
		}
		
		return result;
	}
	
	public static ulong AnimalTypeListToCombination( List<AnimalType> types )
	{
		return AnimalTypeListToCombination( types.ToArray() );
	}
}
