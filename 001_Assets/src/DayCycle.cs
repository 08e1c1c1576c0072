/*
 * Runs the day loop: it tracks the day number and elapsed time, holds the current NPC set, and
 * drives the move to the next day. A click on the end-day object sets DayEnded. Update then stops
 * any minigame and shows the clock-out popup once. The popup's callback, EndDay, builds the
 * report, resets animals, items and boxes, spawns new animals, advances the day, rolls new NPCs
 * and saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class DayCycle : MonoBehaviour
{
    public bool clickedEndDay;
	private bool _dayEnded;

	public Properties dayEndProperties;

    public EndDay endDayTrigger;

    public static bool isEnabled
    {
        get { return Game.tutorial.IsEndDayEnabled; }
    }

    public int day { get; protected set; }
    public float accumulatedMs { get; protected set; }

	public bool DayEnded
	{
		get { return _dayEnded; }
		// Setting false always works. Setting true is ignored unless the tutorial is running or
		// the NPC set is completed, so the day cannot end early.
		set 
		{ 
			//can't reset end day state?
			if( !value )
			{
				_dayEnded = false;
			}
			//is end possible immediately?
			else if( Game.tutorial.IsActive || NPCsHandled )
			{
				_dayEnded = true;
			}
		}
	}

    public NPCSet CurrentSet { get; protected set; }
    public bool NPCsHandled
    {
        get { return CurrentSet != null && CurrentSet.Completed; }
    }

    public DayReport report;

    /// <summary>
    /// Starts as an empty handler, so EndDay can invoke it with no null check.
    /// </summary>
    public System.Action<int> onDayUpdated = (a) => { };
    static System.Action<int> po;

    /// <summary>
    /// Keeps the clock-out popup from reopening every frame; EndDay clears it.
    /// </summary>
    private bool endDayScreenShown;

    public void Update()
    {
        if( DayEnded && isEnabled )
        {
            // Runs every frame while the day is ended, so a minigame started meanwhile is stopped
            // again.
            MinigameManager.StopGame();
            if( !endDayScreenShown )
			{
                UISystem.ShowPopup( PopupType.clockout, string.Empty, EndDay  );
				endDayScreenShown = true;
			}
        }
    }

	public void StopPlaying()
	{
		DayEnded = false;
		gameObject.SetActive( false );
		FranksUtils.SetActiveRecursively( endDayTrigger.gameObject, false );
	}

    public void EndDay( PopupRetval _retval )
    {
        Achievements.OnEvent( AchievementType.playedDays );
        AnalyticsHelper.TrackDayCompleted( day );

        MinigameManager.StopGame();

        Time.timeScale = 1;
        CamControl.SetMode( CamMode.free, CameraTargetType.start );
        // Built before CleanupLevel so it scores the fill levels, inventory and conditions of the
        // finished day.
        report = new DayReport( this );
        UISystem.ShowPopup( PopupType.dayReport );

        CleanupLevel();
        // day is compared before the increment below, so tutorial forcing applies when leaving day
        // 1.
        GetComponent<CreateRandomAnimals>().Execute( day == 1 );

        if( AnimalBox.selected != null )
        {
            AnimalBox.selected.OnLeave();
        }

        accumulatedMs = 0.0f;
        day++;
		DayEnded = false;
        endDayScreenShown = false;

        //reroll npcs (designate new npcs from pool)
		SaveData saveData = SaveData.currentData;
		if( saveData != null && saveData.npcsEnabled )
		{
			CreateNpcSet( -1 ); //new random npcs
            NpcManager.SetNpcButtonVisible( true );

			//reset daily NPC counters
			saveData.dailyNpcMatchSuccess = 0;
			saveData.dailyNpcMatchFailed = 0;
		}

        //give new present
        if( day > 1 )
            PresentManager.GetNewPresent();

        // day is already incremented here, so presents start on entering day 2 and interstitials
        // on entering day 3.
        if( day > 2 )
        {
            IronSourceWrapper.ShowIntertitial();
        }

        //broadcast on new day
        onDayUpdated( day );
        RewardedVideos.SetDay( day );

        // Saves after all resets and the new NPC set, so the file holds the start of the new day.
        SaveData.Save();

		IronSourceWrapper.LoadIntertitial();
    }

    /// <summary>
    /// Removes all animals, resets stats and randomizes spawn status of animal slots.
    /// </summary>
    private void CleanupLevel()
    {
        List<Animal> animals = Game.animalFactory.animals;
        AnimalBox[] boxes = Game.animalFactory.boxes;

        // A new dictionary each day; every animal in the list adds one to the count for its type.
        Game.animalFactory.animalsNotCaredFor = new Dictionary<AnimalType, int>();

        //day end stats
        for( int i = 0; i < animals.Count; i++ )
        {
            AnimalProperties props = animals[i].props;
            // Day-end property changes are applied before the daily flags are reset.
            props.properties.Apply( dayEndProperties );
            props.ResetDayValues();

            //count animals having cared for
            if( Game.animalFactory.animalsNotCaredFor.ContainsKey( props.properties.animalType ) )
                Game.animalFactory.animalsNotCaredFor[props.properties.animalType]++;
            else
                Game.animalFactory.animalsNotCaredFor.Add( props.properties.animalType, 1 );
        }

        //give dirt bucket to player if he removed it
        Inventory.Cleanup();

        //Disable collected and unusable items (remove from spawned items/active items)
        Items.Cleanup();
        Items.EnableItems( Game.tutorial.AreAllItemsActive() );

        //reset animalbox as well
        for( int i = 0; i < boxes.Length; i++ )
            boxes[i].Reset();
    }

    public void CreateNpcSet( int forcedNPCIndex = -1 )
    {
        // Integer Range excludes the maximum, so a set holds 3 to 10 NPCs.
        int count = UnityEngine.Random.Range( 3, 11 );
        CurrentSet = new NPCSet( count, forcedNPCIndex );
    }

    public void RemoveNpc()
    {
        CurrentSet.CompleteNPC();
        NpcManager.SetNpcButtonVisible( true );
    }

    public void SetSaveData( int _day, float _accumulatedMs, NPCSetSaveData saveData )
    {
        day = _day;
        accumulatedMs = _accumulatedMs;

        // A save is used only when its NPC list is non-empty and it has an index array; otherwise
        // a new random set is made.
        bool loadSaveData = saveData != null
            && saveData.NPCs != null
            && saveData.NPCs.Length > 0
            && saveData.Indices != null;

        if( loadSaveData )
        {
            CurrentSet = new NPCSet( saveData );
        }
        else
        {
            CreateNpcSet();
        }
    }

}

[System.Serializable]
public class DayReport
{
    DayCycle dayCycle;
    public int freeInventorySlots;
    public int totalInventorySlots;
    public bool dirtBucketRemoved;
    public bool boxesCleaned;
    public int npcMatchedAnimals;
    public int npcFailedAnimals;

    public float totalAnimalResult;

    public DayReport( DayCycle _dayCycle )
    {
        dayCycle = _dayCycle;
        // Day 0 produces an empty report and triggers no achievements.
        if( dayCycle.day > 0 )
        {
            CollectAnimalResults();
            CheckItems();
            CheckBoxes();

            SaveData data = SaveData.currentData;
            npcMatchedAnimals = data.dailyNpcMatchSuccess;
            npcFailedAnimals = data.dailyNpcMatchFailed;

            int items = Items.GetVisibleItemCount();
            if( items == 0 )
            {
                Achievements.OnEvent( AchievementType.perfectCleanupDays );
            }
            if( totalAnimalResult >= AchievementData.perfectAnimalResult )
            {
                Achievements.OnEvent( AchievementType.perfectCaredDays );
            }
        }
    }

    private void CollectAnimalResults()
    {
        List<Animal> animals = Game.animalFactory.animals;
        if( animals.Count == 0 )
        {
            // No animals counts as a perfect 1.0. Otherwise the result is the average: conditions
            // 0.5 and 1.0 give 0.75.
            totalAnimalResult = 1.0f;
            return;
        }

        for( int i = 0; i < animals.Count; i++ )
        {
            totalAnimalResult += animals[i].props.overallAnimalCondition;
        }
        totalAnimalResult /= animals.Count;
    }

    private void CheckItems()
    {
        totalInventorySlots = Inventory.numSlots;
        freeInventorySlots = Inventory.GetFreeSlotsCount();

        // True when no dirt bucket is in the inventory.
        dirtBucketRemoved = Inventory.FindItem( AnimalTargetType.Dirt, AnimalType.All ) == null;
    }

    private void CheckBoxes()
    {
        AnimalBox[] boxes = Game.animalFactory.boxes;
        for( int i = 0; i < boxes.Length; i++ )
        {
            if( boxes[i].IsFree() )
                continue;

            AnimalTarget cleanTarget = boxes[i].GetTargetByType( AnimalTargetType.Clean );
            // Each occupied box needs a clean target with nonzero fill. Free boxes are skipped,
            // and no boxes at all yields true.
            if( cleanTarget == null || cleanTarget.fill == 0 )
            {
                boxesCleaned = false;
                return;
            }
        }
        boxesCleaned = true;
    }
}
