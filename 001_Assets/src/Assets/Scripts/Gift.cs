/*
 * Each gift adds itself to a shared static list in Start and then hides itself. UpdateGifts shows
 * only the registered gifts whose giftTime matches and restores their collected state from save
 * data. A click on a gift appends its id to the saved list, awards coins equal to its stars, swaps
 * to the collected model and plays a sound. UpdateGifts must run after the gifts' Start calls: a
 * gift whose Start runs later is missing from the list at that point, and Start then deactivates
 * it.
 */
using System.Collections.Generic;

public class Gift : ClickTarget {
    public int id;
    public GiftTime giftTime;
    public int stars = 1;
    public UnityEngine.Transform modelNormal;
    public UnityEngine.Transform modelCollected;

    UnityEngine.Collider coll;

    void Start() {
        gifts.Add(this);
        coll = GetComponentInChildren<UnityEngine.Collider>();
        gameObject.SetActive(false);
    }

    void Update() {
        UnityEngine.Vector3 viewPos = UnityEngine.Camera.main.WorldToViewportPoint(transform.position);
        viewPos.x -= 0.5f;
        viewPos.y -= 0.5f;
    }

    public override bool OnClick(IClickable _clickable) {
        if (!base.OnClick(_clickable)) {
            return false;
        }

        // The saved ids are an array, so they are copied into a list to append this id, and a new
        // array is written back.
        List<int> giftIds = new List<int>(SaveData.currentData.giftIds);
        giftIds.Add(id);
        SaveData.currentData.giftIds = giftIds.ToArray();

        UICoins.AddCoins3D(transform.position, stars);
        SetGiftCollected(this, true);
        SoundPlayer.Instance.Play(ESound.typeWood);
        return true;
    }

    public static void UpdateGifts(GiftTime _time) {
        // Saved ids count only when both the saved time and the saved year match. For example, ids
        // saved for this GiftTime last year give an empty array, so every gift turns uncollected.
        int[] savedGifts = (SaveData.currentData.giftTime == (int)_time && System.DateTime.Now.Year == SaveData.currentData.giftYear)
            ? SaveData.currentData.giftIds
            : new int[0];

        // update saved gift time
        SaveData.currentData.giftTime = (int)_time;
        SaveData.currentData.giftYear = System.DateTime.Now.Year;

        for (int i = 0; i < gifts.Count; ++i) {
            gifts[i].SetGiftTime(_time);
            // Each gift is first reset to uncollected, then set collected if its id appears
            // anywhere in savedGifts.
            SetGiftCollected(gifts[i], false);
            for (int k = 0; k < savedGifts.Length; ++k) {
                if (gifts[i].id == savedGifts[k]) {
                    SetGiftCollected(gifts[i], true);
                }
            }
        }
    }

    static void SetGiftCollected(Gift _gift, bool _collected) {
        _gift.modelNormal.gameObject.SetActive(!_collected);
        _gift.modelCollected.gameObject.SetActive(_collected);
        // coll is the first child collider found in Start; its object is switched off while the
        // gift is collected.
        _gift.coll.gameObject.SetActive(!_collected);
    }

    public void SetGiftTime(GiftTime _time) {
        gameObject.SetActive(_time == giftTime);
    }

    static List<Gift> gifts = new List<Gift>();
}
