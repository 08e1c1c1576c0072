/*
 * Watches the current animal's overall condition and bursts heart particles at that animal
 * whenever the value changes. The particle object is found by name in Awake, found again in Update
 * if lost, and hidden once its particles die out.
 */
using UnityEngine;

public class AnimalTotalCondition : MonoBehaviour
{
    ParticleSystem particle;
    /// <summary>
    /// -1 means no baseline yet, so the first reading after an animal is selected never emits.
    /// </summary>
    float lastValue = -1;

    public void Awake()
    {
        particle = GameObject.Find( "particle_hearts_totalAnimalCondition" ).GetComponentInChildren<ParticleSystem>();

        particle.gameObject.SetActive( false );
    }

    public void OnEnable()
    {
        UpdateBar();
    }

    public void Update()
    {
        if( particle == null )
        {
            particle = GameObject.Find( "particle_hearts_totalAnimalCondition" ).GetComponentInChildren<ParticleSystem>();
            if( particle == null )
                Debug.LogError( "Highlight: particle == null - " + gameObject.name );
        }

        // Switching off finished emitters keeps the object inactive between bursts.
        if( particle.gameObject.activeInHierarchy && ( particle.IsAlive() == false ) )
        {
            particle.gameObject.SetActive( false );
        }

        UpdateBar();
    }

    void UpdateBar()
    {
		Animal currentAnimalRef = Game.GetCurrentAnimal();
        if( currentAnimalRef != null )
        {
			float newValue = currentAnimalRef.props.overallAnimalCondition;
			if( newValue != lastValue && lastValue >= 0 )
			{
				particle.transform.position = currentAnimalRef.transform.position;
				particle.gameObject.SetActive( true );
				particle.Clear();
				particle.Emit( 10 );
			}
			lastValue = newValue;
        }
        else
        {
			lastValue = -1;
        }
    }
}
