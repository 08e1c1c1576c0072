/*
 * Maps each illness to its inspection text IDs and its right answer (1 by default). GetIllnessData
 * returns the first case that matches; if none matches, it logs an error and returns null.
 */
using System;
using UnityEngine;

[Serializable]
public class InspectionCase
{
	public AnimalIllness illness;

	public string locaIdDescription;

	public string locaIdChoice1;

	public string locaIdChoice2;

	public string locaIdChoice3;

	public int correctAnswer = 1;
}

public class Illnesses : MonoBehaviour
{
	public InspectionCase[] inspectionCases;

	public InspectionCase GetIllnessData(AnimalIllness _illness)
	{
		for (int i = 0; i < this.inspectionCases.Length; i++)
		{
			if (_illness == this.inspectionCases[i].illness)
			{
				return this.inspectionCases[i];
			}
		}
		Debug.LogError("no suitable inspection case found for this illness");
		return null;
	}
}
