/*
 * Spawns animals from a table of prefab variations into free boxes of the matching type and keeps
 * a list of the active ones. CreateRandomAnimalByType turns a type or IAP id into candidate prefab
 * indices from the typeInfos ranges. It drops candidates already in the scene and unpurchased
 * bonus variations, then picks one at random. CreateAnimal instantiates the chosen variation,
 * assigns a running id, links the animal and its box, and counts it in animalsNotCaredFor.
 * AnimalProperties keeps each animal's daily care flags and moves its type's count into
 * animalsCaredFor on Game.animalFactory once all four tracked flags are set. Purchase state in
 * Store.IngameStore decides which types are allowed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Indices
{
    /// <summary>
    /// Both ends are inclusive: first 3 and last 5 yield prefab indices 3, 4 and 5, and last below
    /// first yields none.
    /// </summary>
    public int first;
    public int last;
}


[System.Serializable]
public class AnimalTypeInfo
{
    public string     name;
    public AnimalType type;            //this type will be tested against animalbox.type
    public string     iapID;
    public bool       free;            //whether this animal type is free; else it is controlled by a payment
    public Indices[]  prefabIndices;   //can have multiple index ranges into the same animal type array
}



public class AnimalFactory : MonoBehaviour
{
    /// <summary>
    /// Starting with an empty delegate lets CreateAnimal invoke it with no subscribers.
    /// </summary>
    public System.Action OnAnimalCreated = delegate {};

    public List<AnimalTypeInfo> typeInfos;
    public string[] animalPrefabNames;
    [SerializeField]
    private AnimalVariation[] animalPrefabs;
    
    public AnimalBox[]  boxes;
    
    /// <summary>
    /// Next id to hand out; with a value of 7, the new animal gets id 7 and the field becomes 8.
    /// </summary>
    public int maxAnimalId;
    public int maxNewAnimalsPerDay = 10;
    public int numLoads;
    

    public List<Animal> animals = new List<Animal>();   //all currently active animals in scene
    public Dictionary<AnimalType,int> animalsNotCaredFor = new Dictionary<AnimalType,int>();
    public Dictionary<AnimalType,int> animalsCaredFor = new Dictionary<AnimalType, int>();

    public void ClearBoxes()
    {
        for( int i = 0; i < boxes.Length; i++)
        {
            boxes[i].Clear();
        }
        animals.Clear();
        // animalsCaredFor is left untouched here.
        animalsNotCaredFor.Clear();
    }

    public Animal CreateAnimal( int _prefabId)
    {
        return CreateAnimal( _prefabId, null);
    }

    public Animal CreateAnimal( int _prefabId, AnimalBox _box)
    {   
        AnimalVariation variation = GetPrefab( _prefabId);
        if( variation == null) return null;

        AnimalType animalType = variation.properties.animalType;
        if( _box == null)
            _box = GetNextFreeBox( animalType);
        
        if( _box == null)
        {   Debug.LogWarning( "no free box for this animal left.. skipping! (" + animalType + ")");
            return null;
        }

        // A disallowed type only logs a warning; creation continues.
        if( !IsTypeAllowed( animalType))
        {
            Debug.LogWarning("this animal type is not allowed: " + animalType);
        }

        if( variation == null) 
        {
            Debug.LogWarning( "CreateAnimal: (variation == null) " + animalType);
            return null;
        }

        if( variation.basePrefab == null)
        {
            Debug.LogWarning( "CreateAnimal: (variation.basePrefab == null) " + animalType);
            return null;
        }

        Animal newAnimal = Instantiate( variation.basePrefab);
        // The object is named after its prefab index and variation name, for example 12_name.
        newAnimal.name = variation.prefabId + "_" + variation.name;

        variation.CopyToAnimal( newAnimal);
        newAnimal.props.id = maxAnimalId++;
        newAnimal.props.isNewGuest = true;

        // SetBox parents and places the animal before SetAnimal runs the box's Reset, which then
        // teleports the animal to the Pose target.
        newAnimal.SetBox( _box);
        _box.SetAnimal( newAnimal);

        animals.Add( newAnimal);

        if( animalsNotCaredFor.ContainsKey( newAnimal.props.properties.animalType) == false)
        {
                animalsNotCaredFor.Add( newAnimal.props.properties.animalType, 1);
        }
        else
        {
            animalsNotCaredFor[ newAnimal.props.properties.animalType]++;
        }

        OnAnimalCreated();
        return newAnimal;
    }

    public AnimalVariation GetPrefab (int _index)
    {
        // Out-of-range indices return null; a valid lookup also writes the index into the
        // variation's prefabId.
        if( _index < 0 || _index >= animalPrefabs.Length)
        {
            Debug.LogError( "cannot create animal, prefab id is out of range (looks like the prefab was not found or is not allowed by payment)");
            return null;
        }

        AnimalVariation variation = animalPrefabs[ _index];
        if( variation == null)
        {
            Debug.LogError( "animal variation prefab is null for prefabId:" + _index);
        }
        else
        {
            variation.prefabId = _index;
        }

        return variation;
    }

    public Animal CreateRandomAnimalByType (string _iapID, bool _includeInDayReport, AnimalBox _box)
    {
        for( int i = 0; i < typeInfos.Count; i++)
        {
            // The first typeInfo whose iapID compares equal decides the type.
            if( typeInfos[ i].iapID.CompareTo( _iapID) == 0)
            {
                return CreateRandomAnimalByType( typeInfos[ i].type, _includeInDayReport, _box);
            }
        }

        Debug.LogWarning( "CreateRandomAnimalByType: animal not found " + _iapID);
        return null;
    }

    public Animal CreateRandomAnimalByType( AnimalType _type, bool _includeInDayReport)
    {
        return CreateRandomAnimalByType( _type, _includeInDayReport, null);
    }

    public Animal CreateRandomAnimalByType( AnimalType _type, bool _includeInDayReport, AnimalBox _box)
    {
        int prefabId = GetRandomAnimalPrefabId( _type);
        if( prefabId == -1) return null;

        Animal newAnimal = CreateAnimal( prefabId, _box);
        if( newAnimal != null)
        {
            // This overrides the isNewGuest value of true that CreateAnimal sets.
            newAnimal.props.isNewGuest = _includeInDayReport;
        }
        return newAnimal;
    }

    AnimalBox GetNextFreeBox( AnimalType _type)
    {
        for( int i = 0; i < boxes.Length; i++)
        {
            // Boxes are scanned in array order, so the first free box of the right type is taken.
            if( boxes[i].type == _type && boxes[i].IsFree())
            {
                return boxes[i];
            }
        }
        return null;
    }

    public void SetBoxCollidersEnabled( bool _enabled)
    {
        for( int i = 0; i < boxes.Length; i++)
        {
            if( boxes[i] != null)
                boxes[i].SetCollidersEnabled( _enabled);
        }
    }

    int GetRandomAnimalPrefabId( AnimalType _type)
    {
        if( !IsTypeAllowed( _type))
        {
            Debug.LogError( "GetRandomAnimalPrefabId: type is not allowed: " + _type);
            return -1;
        }

        // get all available animal ids for the given type, which do not exist in the scene and are not excluded by the animaltypeinfos
        List<int>   availableAnimalIds = new List<int>();
        for( int i = 0; i < typeInfos.Count; i++)
        {
            if( typeInfos[i].type != _type)
                continue;

            // for all index ranges of this animal type add the animal ids
            for( int j = 0; j < typeInfos[i].prefabIndices.Length; j++)
            {
                // Example: ranges 0..2 and 5..5 give the candidates 0, 1, 2 and 5; an index listed
                // in two ranges is added twice and is twice as likely to be picked.
                for( int k = typeInfos[ i].prefabIndices[j].first; k <= typeInfos[ i].prefabIndices[j].last; k++)
                {
                    availableAnimalIds.Add( k);
                }
            }
        }
        if( availableAnimalIds == null)
        {
            Debug.LogError( "GetRandomAnimalPrefabId: no prefabs found: " +_type);
            return -1;
        }

        // Every pass either returns or removes one candidate, so the loop ends within the initial
        // candidate count.
        while( availableAnimalIds.Count > 0)
        {
            int index = UnityEngine.Random.Range( 0, availableAnimalIds.Count);
            AnimalVariation variation = GetPrefab( availableAnimalIds[ index]);

            if( DoesAnimalExistInScene( availableAnimalIds[ index]))
            {
                availableAnimalIds.RemoveAt( index);
            }
            else if( variation.isPurchasableBonusAnimal && !HasPurchasedVariation( variation.prefabId))
            {
                Debug.LogError( "variation is not purchased: " + variation.prefabId);
                availableAnimalIds.RemoveAt( index);
            }
            else 
            {
                return availableAnimalIds[ index];
            }
        }

        //whole thing wasnt okay, because no animal prefab was found:
        Debug.LogError( "GetRandomAnimalPrefabId: no animal prefab found for type: " + _type);
        return -1;
    }


    bool DoesAnimalExistInScene( int _prefabId)
    {
        for( int i = 0; i < animals.Count; i++)
        {
            // Matching uses props.prefabId, so two animals from the same variation are never
            // spawned together by this path.
            if( _prefabId == animals[ i].props.prefabId)
                return true;
        }

        return false;
    }


    bool HasPurchasedVariation( int _prefabId)
    {
        SaveData data = SaveData.currentData;
        for ( int i = 0; i < data.purchasedAnimalIds.Length; i++)
        {
            if( data.purchasedAnimalIds[ i] == _prefabId)
                return true;
        }

        return false;
    }
    

    public void RemoveAnimal( int animalId)
    {
        foreach( Animal animal in animals)
        {
            if( animalId == animal.props.id)
            {
                // Returns right after removing, so the changed list is not iterated further; an
                // unknown id does nothing.
                animals.Remove( animal);
                if( animalsNotCaredFor.ContainsKey( animal.props.properties.animalType) )
                {
                    // The not-cared-for count is decremented whenever the type key exists, without
                    // checking the animal's cared-for state.
                    animalsNotCaredFor[ animal.props.properties.animalType]--;
                }
                animal.GetBox().Clear();
                return;
            }
        }
    }

    public bool IsTypeAllowed( AnimalType _type)
    {
        // Either full-version flag allows every type; otherwise the first typeInfo of the type
        // decides, and a type without any typeInfo is not allowed.
        if( Store.IngameStore.fullVersion || SpecialIapHandler.fullVersionActive)
        {
            return true;
        }
        for( int i = 0; i < typeInfos.Count; i++)
        {
            if( _type == typeInfos[i].type)
            {
                if( typeInfos[i].free)
                    return true;
                else
                    return Store.IngameStore.IsPurchased( typeInfos[ i].iapID);
            }
        }
        return false;
    }

    public bool HasPurchasedPremiumType( AnimalType _type)
    {
        for( int i = 0; i < typeInfos.Count; i++)
        {
            if( typeInfos[i].type == _type)
            {
                // A paid type without Store.IngameStore.fullVersion reports false; free types and
                // the full version report whether their iapID is purchased.
                if( typeInfos[i].free == false && Store.IngameStore.fullVersion == false)
                    return false;
                
                return Store.IngameStore.IsPurchased( typeInfos[ i].iapID);
            }
        }
        return false;
    }

    public bool IsPremiumType( AnimalType _type)
    {
        for( int i = 0; i < typeInfos.Count; i++)
        {
            if( typeInfos[i].type == _type)
            {
                // Only Store.IngameStore.fullVersion is checked here, not
                // SpecialIapHandler.fullVersionActive.
                if( typeInfos[i].free == false && Store.IngameStore.fullVersion == false)
                    return true;
                
                return false;
            }
        }
        return false;
    }

    public List<AnimalType> GetAllowedAnimalTypes()
    {
        List<AnimalType> allowedAnimalTypes = new List<AnimalType>();
        for( int i = 0; i < typeInfos.Count; i++)
        {
            // A type appears once per qualifying typeInfo, so several infos for one type add it
            // several times.
            if( typeInfos[i].free || Store.IngameStore.fullVersion || Store.IngameStore.IsPurchased( typeInfos[ i].iapID))
                allowedAnimalTypes.Add( typeInfos[ i].type);
        }
        return allowedAnimalTypes;
    }

    public string GetAnimalIAP( AnimalType _type)
    {
        for( int i = 0; i < typeInfos.Count; i++)
        {
            if( typeInfos[i].type == _type)
                return typeInfos[i].iapID;
        }
        // An empty string means no typeInfo exists for the type.
        return string.Empty;
    }

}



[System.Serializable]
public class AnimalProperties
{
    public int    id;
    public int    prefabId;
    
    public bool   isSmallAnimal;    //if false its a big animal
    public bool   isNewGuest;
    public bool   gender;
    public int    age;
    public string nameLocaId;

    public AnimalIllness illness;
    public float  walkSpeed;
    public float  runSpeed;

    public Properties properties;

    public bool checkedToday = false;
    public bool gotSpecialFoodToday = false;
    public bool hasPlayedToday = false;
    public bool gotBrushedToday = false;
    public bool gotStrokedToday = false;

    private bool _gotWaterToday = false;
    /// <summary>
    /// Writing these public fields directly skips the setters and so skips CheckCaredStatus.
    /// </summary>
    public bool _gotFoodToday = false;
    public bool _gotCleanedToday = false;
    public bool _gotCheckedToday = false;
    private bool _caredForToday = false;

    /// <summary>
    /// Each of the four care setters re-runs CheckCaredStatus after storing its value.
    /// </summary>
    public bool GotWaterToday
    {
        get{ return _gotWaterToday;}
        set{ _gotWaterToday = value; CheckCaredStatus();}
    }
    public bool GotFoodToday
    {
        get{ return _gotFoodToday;}
        set{ _gotFoodToday = value; CheckCaredStatus();}
    }
    public bool GotCleanedToday
    {
        get{ return _gotCleanedToday;}
        set{ _gotCleanedToday = value; CheckCaredStatus();}
    }
    public bool GotCheckedToday
    {
        get{ return _gotCheckedToday;}
        set{ _gotCheckedToday = value; CheckCaredStatus();}
    }

    void CheckCaredStatus()
    {
        // _caredForToday latches the result, so the counters move only once per day until
        // ResetDayValues clears it.
        if( _caredForToday == false 
            && _gotWaterToday
            && _gotFoodToday
            && _gotCheckedToday
            && _gotCleanedToday)
        {
            _caredForToday = true;
            //animal has just been cared for so increase animalsCaredFor and decrease animalsNotCaredFor
            if( Game.animalFactory.animalsNotCaredFor.ContainsKey( properties.animalType))
            {
                Game.animalFactory.animalsNotCaredFor[ properties.animalType]--;
            }
            if( Game.animalFactory.animalsCaredFor.ContainsKey( properties.animalType))
            {
                Game.animalFactory.animalsCaredFor[ properties.animalType]++;
            }
            else
            {
                Game.animalFactory.animalsCaredFor.Add( properties.animalType, 1);
            }
        }
    }

    /// <summary>
    /// Only the flags are cleared here; the factory's cared-for counters are not changed.
    /// </summary>
    public void ResetDayValues ()
    {
        _gotWaterToday = false;
        _gotFoodToday = false;
        _gotCleanedToday = false;
        _caredForToday = false;
        _gotCheckedToday = false;
        checkedToday = false;
        gotSpecialFoodToday = false;
        hasPlayedToday = false;
        gotBrushedToday = false;
        gotStrokedToday = false;

        if( properties.health >= Properties.healthChecked)
            properties.health = Properties.healthHealed;
    }

    //returns overall animal condition in percent
    public float overallAnimalCondition
    {
        get
        {
            float sum = 0;
            float maxValue = Properties.maxValue;
            // The weight term peaks at maxValue when weight is exactly maxValue/2 and falls to 0
            // at weight 0 or maxValue.
            sum += maxValue - 2 * Mathf.Abs( properties.weight - maxValue/2f); //100..0
            if( isSmallAnimal==false)
                sum += properties.furcare;           //100
            sum += properties.activity;          //100
            sum += properties.attitude;           //100
            // Health is weighted by adding it countHealthNTimes times, and the divisor grows by
            // the same amount.
            sum += (float)properties.health * (float)Properties.countHealthNTimes;
            float numValues;
            if( isSmallAnimal)
                numValues = 3f; // no fur
            else
                numValues = 4f;
            numValues += Properties.countHealthNTimes;
            // Example: a small animal with every term and health at maxValue sums to maxValue
            // times (3 + countHealthNTimes), so this step gives maxValue and the next gives 1; the
            // result is a 0..1 fraction.
            sum = sum / numValues;      //avg ( 0..100)
            sum = sum / maxValue;       //0..1
            return sum;
        }
    }
}


/// <summary>
/// The illness kinds an animal's props can hold, with none as the first value.
/// </summary>
public enum AnimalIllness
{
    none,
    allergy,
    kidneyAilment,
    dehydration
}
