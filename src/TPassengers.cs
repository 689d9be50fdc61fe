/*
 * Registers itself statically on Start; DoorOpen sets the Animator's "open" bool.
 */
using UnityEngine;

public class TPassengers : MonoBehaviour {

    public static TPassengers tpassengers;

    void Start()
    {
        tpassengers = this;
    }

    public void DoorOpen()
    {
        GetComponent<Animator>().SetBool("open", true);
    }
}
