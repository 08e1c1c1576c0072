/*
 * Component whose lifecycle hooks and static purchase-logging method all have empty bodies.
 */
using UnityEngine;




public class FacebookWrapper : MonoBehaviour
{
    void Awake()
    {
    }

    private void InitCallback()
    {
    }

    void OnHideUnity(bool isGameShown)
    {
    }

    public static void LogPurchase(string _id, string _currency, float _amount)
    {
    }


}
