using UnityEngine;

//! the base class for objects, that are visible in a specific season
public class SeasonalObject : MonoBehaviour {
    [SerializeField]
    protected Season activeInSeason;

    public virtual void SetSeason(Season _season) {
        // Active only in its configured season and hidden in every other one.
        gameObject.SetActive(_season == activeInSeason);
    }
}
