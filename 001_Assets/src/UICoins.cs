/*
 * Spawns coin icons on the UI that pop up, wait, fly to the coin counter and vanish, crediting one
 * coin each on arrival. AddCoins creates the Coin records with staggered start times and a flight
 * time based on distance. Update advances every record through these phases and removes it at the
 * end. The static methods rely on the instance stored by Init.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Coin
{
    public GameObject obj;
    public RectTransform transform;
    public Vector2 startPos;
    public Vector2 targetPos;
    public float offsetFactor;

    /// <summary>
    /// Seconds into the coin's timeline; negative values are a waiting delay before it appears.
    /// </summary>
    public float counter;
    public float flyDuration;
}

public class UICoins : UIGroup
{
    public GameObject prefab;

    public List<Coin> coins = new List<Coin>();

    const float timeToCrowUp	= 0.2f;
    const float timeToStay		= 0.8f;
    const float timeToFlyMax	= 1.2f;
    const float timeToFade		= 0.2f;

    const float timeOffsetToCrowUp	= 0.1f;
    const float timeOffsetToFly		= 0.2f;

    const float percentageLinearFlight = 0.2f;
    const float randRadius = 20f;

    static UICoins  instance;
    float screenDiagonal;

    public override void Init()
    {
        instance = this;
        screenDiagonal = new Vector2(Screen.width, Screen.height).magnitude;
        
        prefab.SetActive(false);

        base.Init();
    }

    void Update()
    {
        // Runs backwards so that RemoveAt does not skip the next coin.
        for(int i = coins.Count - 1; i >= 0; i--)
        {
            float oldCounter = coins[i].counter;
            
            coins[i].counter += Time.deltaTime;

            if(coins[i].counter < 0.0f)
                continue;

            if(coins[i].counter <= timeToCrowUp)
            {
                float p = coins[i].counter / timeToCrowUp;
                coins[i].transform.localScale = new Vector3(p, p, p);

                // The sound plays on the first frame after the delay ends.
                if(oldCounter < 0.0f)
                    SoundPlayer.Instance.Play(ESound.coinToTarget);
            }
            else if(coins[i].counter <= timeToCrowUp + timeToStay)
            {
                coins[i].transform.localScale = Vector3.one;
            }
            else if(coins[i].counter <= timeToCrowUp + timeToStay + coins[i].flyDuration)
            {
                float progress = (coins[i].counter - timeToCrowUp - timeToStay) / coins[i].flyDuration;

                // Blends a quadratic ease-in with linear motion: p = 0.8·t² + 0.2·t, so at half
                // the flight time the coin has covered 0.3 of the way.
                var p = Mathf.Lerp(progress * progress, progress, percentageLinearFlight);

                coins[i].transform.localScale = Vector3.one;
                coins[i].transform.position = Vector3.Lerp(coins[i].startPos, coins[i].targetPos, p);
            }
            else if(coins[i].counter <= timeToCrowUp + timeToStay + coins[i].flyDuration + timeToCrowUp)
            {
                // The shrink reuses the grow-up duration. The frame that crosses into this phase
                // plays the sound and adds the coin to the save data exactly once.
                float p = 1.0f - ((coins[i].counter - timeToCrowUp - timeToStay - coins[i].flyDuration) / timeToCrowUp);
                coins[i].transform.localScale = new Vector3(p, p, p);
                coins[i].transform.position = coins[i].targetPos;

                if(oldCounter <= timeToCrowUp + timeToStay + coins[i].flyDuration)
                {
                    SoundPlayer.Instance.Play(ESound.coinsReceived);
                    SaveData.AddCoins(1);
                }
            }
            else
            {
                Destroy(coins[i].obj);
                coins.RemoveAt(i);
            }
        }
    }

    static public void AddCoins3D(Vector3 _pos, int _count)
    {
        Vector3 v = Camera.main.WorldToScreenPoint(_pos);
        AddCoins(new Vector2(v.x, v.y), _count);
    }

    static public void AddCoins(Vector2 _pos, int _count)
    {
        for(int i = 0; i < _count; i++)
        {
            Coin coin = new Coin();
            coin.obj = Instantiate(instance.prefab);
            coin.transform = (RectTransform)coin.obj.transform;
            coin.obj.SetActive(true);
            coin.obj.transform.SetParent(instance.transform, false);

            coin.transform.localScale = Vector3.zero;

            coin.startPos = _pos + (UnityEngine.Random.insideUnitCircle * randRadius);
            coin.targetPos = IngameUI.GetCoinsPosition();

            Vector2 targetDir = coin.targetPos - coin.startPos;
            // Flight time scales with distance relative to the screen diagonal: a target half a
            // diagonal away takes 0.6 seconds.
            coin.flyDuration = (targetDir.magnitude / instance.screenDiagonal) * timeToFlyMax;

            coin.transform.position = coin.startPos;
            coin.offsetFactor = i;
            // Coin i waits i × 0.1 seconds, so three coins start at 0, -0.1 and -0.2.
            coin.counter = coin.offsetFactor * -timeOffsetToCrowUp;

            instance.coins.Add(coin);
        }
    }

    /// <summary>
    /// True while any coin exists, including ones still waiting to appear.
    /// </summary>
    static public bool AreCoinsFlying
    {
        get
        {
            return instance.coins.Count > 0;
        }
    }
}
