/*
 * Runs one bus stop trigger. A stop flagged StartingPoint holds the bus for 8 seconds after it
 * enters and then lets it go. Any other stop locks the bus once it slows below speed 5 and spawns
 * passengers beside it. Both kinds act on the shared RCCCarControllerV2.Instance, setting Brake,
 * handbrakeInput and engineRPM on every physics step the bus stays inside. The static Counter and
 * BusIsOnStop are shared by all stops, and each stop's Start resets them.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BusStop : MonoBehaviour {

    public GameObject[] PassengerObj;

    public GameObject passengerOut, bussTerminal ;

    [HideInInspector]
    public bool EnableBrake;

    /// <summary>
    /// Static, so every stop shares it and each Start sets it to 0. Passengers spawn only while it
    /// is above 0, and it falls by one each second the bus stays stopped.
    /// </summary>
    public static int Counter;
    public static bool BusIsOnStop = false;

    /// <summary>
    /// Gate for the Counter step below: closed after one decrement, reopened 1 second later by
    /// PassengerOut.
    /// </summary>
    bool OutPassenger = true;

    public bool StartingPoint;

    GameObject Clone;

    int RandomNumber;

    int passcounter;

    /// <summary>
    /// Lets a stop start only one Drop or Drop2. Nothing in this class sets it back to true except
    /// Start.
    /// </summary>
    bool Once;
    void Start()
    {

        Onlyonce = true;
        Counter = 0;
        Once = true;
        passcounter = 0;
       BusIsOnStop = false;
		GetComponent<ParticleSystem>().playbackSpeed = .5f;
	}

    void Update()
    {

        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length-1,
        // redrawn every frame. PassengerObj needs at least one prefab before Drop or Drop2 index
        // it.
        RandomNumber = UnityEngine.Random.Range(0 , PassengerObj.Length);
    }

    bool Onlyonce;

    void OnTriggerEnter(Collider col)
    {
        if (StartingPoint)
        {
            if (col.GetComponent<RCCCarControllerV2>())
            { 
            RCCCarControllerV2.Instance.Brake = true;
            BusIsOnStop = true;
            EnableBrake = true;

            // After 8 seconds EnableBrake turns false, and OnTriggerStay starts releasing the
            // brake.
            Invoke("DisableBrakeFunc", 8);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (StartingPoint)
        {

            if (col.GetComponent<RCCCarControllerV2>() && EnableBrake == true)
            {
                print("col && Enablebrake running");
                RCCCarControllerV2.Instance.handbrakeInput = 1;
                RCCCarControllerV2.Instance.engineRPM = 0;
                RCCCarControllerV2.Instance.Brake = true;
                BusIsOnStop = true;

            
            }

            else if(EnableBrake == false)
            {
                print("Enablebrake running");
                // Reached for any collider staying in the trigger once EnableBrake is false, and
                // it always acts on the bus instance.
                RCCCarControllerV2.Instance.handbrakeInput = 0;
                RCCCarControllerV2.Instance.Brake = false;
            }

        }

        else
        {

            // Only the bus runs this; below speed 5 the stop locks the bus.
            if (col.GetComponent<RCCCarControllerV2>() && RCCCarControllerV2.Instance.speed < 5)
            {


                RCCCarControllerV2.Instance.handbrakeInput = 1;
                RCCCarControllerV2.Instance.engineRPM = 0;
                RCCCarControllerV2.Instance.Brake = true;

                if (Counter > 0 && OutPassenger == true)
                {

                    // Levels 2, 3, 5, 6, 12 and 15 drop three passengers through Drop; every other
                    // level drops two through Drop2.
                    if (PlayerPrefs.GetInt("Level") == 2 || PlayerPrefs.GetInt("Level") == 3 || PlayerPrefs.GetInt("Level") == 5 || PlayerPrefs.GetInt("Level") == 6 || PlayerPrefs.GetInt("Level") == 12 || PlayerPrefs.GetInt("Level") == 15)
                    {
                        if (Once)
                        {
                        StartCoroutine(Drop());
                        BusIsOnStop = true;
                        Once = false;
                        }
                    }

                    else
                    {
                        if (Once)
                        {
                        StartCoroutine(Drop2());
                        BusIsOnStop = true;
                        Once = false;
                        }
                    }

                    
                }

                if (OutPassenger == true)
                {
                OutPassenger = false;

                Invoke("PassengerOut", 1);

                // Runs even when Counter is already 0, since it sits outside the Counter > 0
                // check. Example: with Counter at 2 on arrival, the first step spawns passengers
                // and sets Counter to 1. One second later Counter reaches 0, and it keeps falling
                // each second after that.
                Counter--;
                }
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (StartingPoint)
        {
            if (col.GetComponent<RCCCarControllerV2>())
            {
                Onlyonce = true;

                // Only StartingPoint stops release the brake on exit.
                RCCCarControllerV2.Instance.handbrakeInput = 0;
                RCCCarControllerV2.Instance.Brake = false;
                BusIsOnStop = false;
            }
        }
    }

    void PassengerOut()
    {
        OutPassenger = true;
    }

    void DisableBrakeFunc()
    {
        EnableBrake = false;
    }

    public IEnumerator Drop()
    {
        print("here");
        // Each passenger spawns at the bus's first child and is destroyed 8 seconds later. The
        // three spawns come 2 seconds apart, and each reads the current random index.
        GameObject psng = Instantiate(PassengerObj[RandomNumber], RCCCarControllerV2.Instance.transform.GetChild(0).transform.position, Quaternion.identity);
        psng.GetComponent<Passenger>().BusTerminal = bussTerminal;
        Destroy(psng, 8);

        yield return new WaitForSeconds(2);

        GameObject psng1 = Instantiate(PassengerObj[RandomNumber], RCCCarControllerV2.Instance.transform.GetChild(0).transform.position, Quaternion.identity);
        psng1.GetComponent<Passenger>().BusTerminal = bussTerminal;
        Destroy(psng1, 8);

        yield return new WaitForSeconds(2);

        GameObject psng2 = Instantiate(PassengerObj[RandomNumber], RCCCarControllerV2.Instance.transform.GetChild(0).transform.position, Quaternion.identity);
        psng2.GetComponent<Passenger>().BusTerminal = bussTerminal;
        Destroy(psng2, 8);
    }

    public IEnumerator Drop2()
    {
        print("here");
        // Works like Drop but spawns two passengers, 2 seconds apart.
        GameObject psng = Instantiate(PassengerObj[RandomNumber], RCCCarControllerV2.Instance.transform.GetChild(0).transform.position, Quaternion.identity);
        psng.GetComponent<Passenger>().BusTerminal = bussTerminal;
        Destroy(psng, 8);

        yield return new WaitForSeconds(2);

        GameObject psng1 = Instantiate(PassengerObj[RandomNumber], RCCCarControllerV2.Instance.transform.GetChild(0).transform.position, Quaternion.identity);
        psng1.GetComponent<Passenger>().BusTerminal = bussTerminal;
        Destroy(psng1, 8);
    }
}
