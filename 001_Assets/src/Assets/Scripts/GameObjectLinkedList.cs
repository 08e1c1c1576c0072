using UnityEngine;

// the neighbouring boxes a swipe moves to
public class GameObjectLinkedList : MonoBehaviour
{
	public GameObject prev;
	public GameObject next;
}
