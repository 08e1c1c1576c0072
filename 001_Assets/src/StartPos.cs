/*
 * Hands its transform to the AnimalBox on its direct parent as the start position, then
 * deactivates itself.
 */
using UnityEngine;

public class StartPos : MonoBehaviour
{
    void Awake()
    {
        AnimalBox box = (AnimalBox)transform.parent.GetComponent( typeof( AnimalBox ) );
        box.startPos = transform;
        gameObject.SetActive( false );
    }

}
