/*
 * Fills empty, allowed animal boxes with new random animals when a day starts, up to the factory's
 * daily limit.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateRandomAnimals : MonoBehaviour
{
	public bool debugOneAnimalOnly;
	public float[] likelihoodPerFreeBoxes = new float[0];

	[SerializeField] private List<AnimalType> _tutorialForceAnimals = new List<AnimalType>();

	public void Execute( bool tutorial )
	{
		if( debugOneAnimalOnly && Game.animalFactory.animals.Count >= 1 )
		{
			Debug.LogWarning( "skipping animals, only one animals is allowed in debug mode" );
			return;
		}

		AddNewAnimals( tutorial );
	}

	void AddNewAnimals( bool tutorial )
	{
		List<Animal> animals = Game.animalFactory.animals;
		// The previous arrivals stop counting as new before new ones are added.
		for( int a = 0; a < animals.Count; a++ )
			animals[a].props.isNewGuest = false;

		AnimalBox[] boxes = Game.animalFactory.boxes;
		List<AnimalType> freeBoxes = new List<AnimalType>();
		for( int i = 0; i < boxes.Length; i++ )
		{
			if( boxes[i].animal == null && Game.animalFactory.IsTypeAllowed( boxes[i].type ) )
				freeBoxes.Add( boxes[i].type );
		}

		// Example: 4 free boxes and a limit of 2 create 2 animals, while 0 free boxes skip the
		// loop.
		int numAnimalsToCreate = Mathf.Min( freeBoxes.Count, Game.animalFactory.maxNewAnimalsPerDay );
		for( int i = 0; i < numAnimalsToCreate; i++ )
		{
			int rIndex = UnityEngine.Random.Range( 0, freeBoxes.Count );
			// In the tutorial the first listed types are forced whatever the free box types are,
			// and the free list is not shrunk for them.
			if( tutorial && _tutorialForceAnimals != null && i < _tutorialForceAnimals.Count )
			{
				Game.animalFactory.CreateRandomAnimalByType( _tutorialForceAnimals[i], true );
			}
			else
			{
				Game.animalFactory.CreateRandomAnimalByType( freeBoxes[rIndex], true );
				freeBoxes.RemoveAt( rIndex );
			}
		}
	}
}
