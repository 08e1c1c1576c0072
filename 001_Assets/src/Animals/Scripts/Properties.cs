/*
 * Care stats for an animal, plus static limits such as the maximum of 10. Apply adds another set
 * as changes, clamping each stat to 0..maxValue.
 */
using System;
using UnityEngine;

[Serializable]
public class Properties
{
	public static int healthIll;

	public static int maxValue = 10;

	public static int healthChecked = 5;

	public static int healthHealed = 10;

	public static int countHealthNTimes = 1;

	public AnimalType animalType;

	public int weight;

	public int furcare;

	public int activity;

	public int attitude;

	public int health;

	/// <summary>
	/// For example, health 8 plus 5 gives 10, and weight 2 plus -4 gives 0.
	/// </summary>
	public void Apply(Properties _properties)
	{
		this.weight = Mathf.Clamp(this.weight + _properties.weight, 0, Properties.maxValue);
		this.furcare = Mathf.Clamp(this.furcare + _properties.furcare, 0, Properties.maxValue);
		this.activity = Mathf.Clamp(this.activity + _properties.activity, 0, Properties.maxValue);
		this.attitude = Mathf.Clamp(this.attitude + _properties.attitude, 0, Properties.maxValue);
		this.health = Mathf.Clamp(this.health + _properties.health, 0, Properties.maxValue);
	}

	public override string ToString()
	{
		return string.Concat(new object[]
		{
			"[weight=",
			this.weight,
			" furcare=",
			this.furcare,
			" activity=",
			this.activity,
			" attitude=",
			this.attitude,
			" health=",
			this.health,
			"]"
		});
	}
}
