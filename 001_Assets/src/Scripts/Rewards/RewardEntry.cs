using System;

// one reward of the DailyLoginRewards
[Serializable]
public class RewardEntry
{
}
