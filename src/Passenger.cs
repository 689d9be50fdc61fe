using UnityEngine;

/// <summary>
/// A dropped passenger (BusTerminal set by BusStop) walks to the terminal; a waiting one walks to
/// the bus's door while the bus is on the stop and boards it there.
/// </summary>
public class Passenger : MonoBehaviour {

    public GameObject BusTerminal;

    public float speed = 1.5f;

    void Update()
    {
        if (BusTerminal)
        {
            transform.position = Vector3.MoveTowards(transform.position, BusTerminal.transform.position, speed * Time.deltaTime);
        }

        else if (BusStop.BusIsOnStop)
        {
            // The door is the bus's first child, where BusStop drops passengers.
            Vector3 door = RCCCarControllerV2.Instance.transform.GetChild(0).position;
            transform.position = Vector3.MoveTowards(transform.position, door, speed * Time.deltaTime);

            if (Vector3.Distance(transform.position, door) < 0.1f)
            {
                BusStop.Counter++;
                gameObject.SetActive(false);
            }
        }
    }
}
