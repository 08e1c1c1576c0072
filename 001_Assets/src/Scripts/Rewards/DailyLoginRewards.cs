/*
 * Asset that stores the list of daily login rewards and the gap in hours between rewards.
 */
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName = "DailyLoginRewards", menuName = "Properties/Daily Login Rewards")]
public class DailyLoginRewards : ScriptableObject
{
    public float HoursBetweenRewards = 22f;
    public List<RewardEntry> RewardEntries = new List<RewardEntry>();
}
