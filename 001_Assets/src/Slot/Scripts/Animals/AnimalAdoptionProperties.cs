/*
 * Creatable asset holding one minimum animal condition value, default 0.7.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimalAdoptionProperties", menuName = "Properties/Adoption")]
public class AnimalAdoptionProperties : ScriptableObject
{
    public float MinimumAnimalCondition = 0.7f;
}
