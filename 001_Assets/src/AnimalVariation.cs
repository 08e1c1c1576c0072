/*
 * Stores one look and property set of an animal. CopyFromAnimal fills it from an Animal, and
 * CopyToAnimal applies it to another Animal. The texture is read from a temporary instance of the
 * animal's prefab.
 */
using UnityEngine;

public class AnimalVariation : MonoBehaviour
{
	public Sprite icon;
	public Texture modelTexture;
	public bool isPurchasableBonusAnimal;

	[HideInInspector]
	public int prefabId;
	public bool gender = false;
	public int age = 0;
	public string nameLocaId;
	public AnimalIllness illness = AnimalIllness.none;
	public Properties properties;

	//this animal is to be used as a base of all chars of this animal (or inherited from)
	public Animal basePrefab;

	public void CopyFromAnimal( Animal _animal )
	{
		icon = _animal.image;
		modelTexture = GetTextureFromPrefab( _animal.gameObject );

		prefabId = _animal.props.prefabId;
		gender = _animal.props.gender;
		age = _animal.props.age;
		nameLocaId = _animal.props.nameLocaId;
		illness = _animal.props.illness;

		// A fresh Properties object keeps this variation apart from the animal's own instance.
		// animalType is set explicitly before Apply.
		properties = new Properties();
		properties.animalType = _animal.props.properties.animalType;
		properties.Apply( _animal.props.properties );
	}

	public void CopyToAnimal( Animal _animal )
	{
		_animal.image = icon;

		SkinnedMeshRenderer[] renderers = _animal.GetComponentsInChildren<SkinnedMeshRenderer>();
		for( int i = 0; i < renderers.Length; i++ )
		{
			// Accessing material gives each renderer its own material copy, so the texture change
			// stays on this animal.
			renderers[i].material.mainTexture = modelTexture;
		}

		_animal.props.prefabId = prefabId;
		_animal.props.gender = gender;
		_animal.props.age = age;
		_animal.props.nameLocaId = nameLocaId;
		_animal.props.illness = illness;

		_animal.props.properties.animalType = properties.animalType;
		_animal.props.properties.Apply( properties );
	}

	private Texture GetTextureFromPrefab( GameObject _obj )
	{
		// The instance is destroyed right after sharedMaterial is read, so nothing is left in the
		// scene. The result is null when there is no skinned renderer.
		GameObject instance = Instantiate( _obj );
		SkinnedMeshRenderer compo = instance.GetComponentInChildren<SkinnedMeshRenderer>();
		Texture result = null;
		if( compo != null )
		{
			result = compo.sharedMaterial.mainTexture;
		}
		DestroyImmediate( instance );
		return result;
	}
}
