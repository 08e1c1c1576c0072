/*
 * Inspector-defined data for one kind of item: id, icon, text key, tutorial flag, target type,
 * extra animal types and the property changes it applies.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemTemplate
{
	public int id;

	public Sprite image;

	public string loca;

	public bool activeInTutorial;

	public AnimalTargetType targetType;

	public AnimalType[] alternateAnimalTypes;

	public Properties properties;

	public override string ToString()
	{
		return string.Concat(new object[]
		{
			"ItemTemplate: id=",
			this.id,
			" icon=",
			this.image,
			" targetType=",
			this.targetType,
			" properties=",
			this.properties
		});
	}

	/// <summary>
	/// Null or empty alternates give false; an All entry matches every type.
	/// </summary>
	public bool IsForAnimal(AnimalType _type)
	{
		if (this.alternateAnimalTypes != null && this.alternateAnimalTypes.Length > 0)
		{
			for (int i = 0; i < this.alternateAnimalTypes.Length; i++)
			{
				if (this.alternateAnimalTypes[i] == _type || this.alternateAnimalTypes[i] == AnimalType.All)
				{
					return true;
				}
			}
		}
		return false;
	}
}
