/*
 * Runs a timed three-stop sequence for the bus, which is recognised by its RCCCarCameraConfig
 * component. The stop's tag picks a schedule of Invoke calls. The bus is braked after 0.5 seconds,
 * and passengers or a door are triggered between 6.5 and 11.5 seconds. At 15.5 seconds the stop
 * deactivates itself and activates the next one. Leaving the trigger clears the static BusOnStop,
 * releases the brake and cancels every pending call, so the bus must stay the full 15.5 seconds
 * for a stop to finish.
 */
using UnityEngine;
using System;

public class CityBusStop : MonoBehaviour {

    public GameObject Stop_1, Stop_2, Stop_3;
    int Check;

    public static bool BusOnStop;

    /// <summary>
    /// Points at whichever instance ran Start last.
    /// </summary>
    public static CityBusStop citybusstop;

    public GameObject PssngerOut1 , PssngerOut2, PssngerOut3;


    void Start()
    {
        BusOnStop = false;
        citybusstop = this;
    }

    public void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<RCCCarCameraConfig>())
        {
          
            // Only the bus marks the bus as on the stop.
            BusOnStop = true;

            // These Invokes are queued again on every physics step the bus stays, so the same
            // calls repeat. CancelInvoke on exit drops any still pending.
            if(gameObject.tag == "Stop_1")
            {
                if (BusOnStop == true)
                {
                    Invoke("BrakeEnabledFunc", .5f);
                }

                Invoke("EndSpot_1", 15.5f);
                Invoke("BrakeDisabledFunc", 15.5f);
            }

            else if(gameObject.tag == "Stop_2")
            {
                if (BusOnStop == true)
                {
                    Invoke("BrakeEnabledFunc", .5f);
                }

                Invoke("PssngerOut1Active", 10.5f);
                Invoke("PssngerOut2Active", 11.5f);
                Invoke("EndSpot_2", 15.5f);
                Invoke("BrakeDisabledFunc", 15.5f);
            }

            else if (gameObject.tag == "Stop_3")
            {

                if (BusOnStop == true)
                {
                    Invoke("BrakeEnabledFunc", .5f);
                }

                Invoke("DoorOpenForStop_3", 6.5f);
                Invoke("PssngerOut3Active", 10.5f);
                // Stop 3 schedules no brake release, so its brake is released only on exit.
                Invoke("EndSpot_3", 15.5f);
            }
        }
    }


    void OnTriggerExit(Collider col)
    {
        if (col.GetComponent<RCCCarCameraConfig>())
        {
            BusOnStop = false;
            BrakeDisabledFunc();
            CancelInvoke();
        }
    }

    void BrakeEnabledFunc()
    {
        if (BusOnStop == true)
        {
            RCCCarControllerV2.Instance.engineRPM = 0;
            RCCCarControllerV2.Instance.Brake = true;
            RCCCarControllerV2.Instance.handbrakeInput = 1;
        }
    }

    void BrakeDisabledFunc()
    {
        RCCCarControllerV2.Instance.engineRPM = 0;
        RCCCarControllerV2.Instance.Brake = false;
        RCCCarControllerV2.Instance.handbrakeInput = 0;
    }

    public void EndSpot_1()
    {
        if(BusOnStop == true)
        {
            Stop_1.SetActive(false);
            Stop_2.SetActive(true);
        }
    }

    public void EndSpot_2()
    {
        if (BusOnStop == true)
        {
            Stop_2.SetActive(false);
            Stop_3.SetActive(true);
        }
    }

    public void EndSpot_3()
    {
        if (BusOnStop == true)
        {
            Stop_3.SetActive(false);
        }
    }

    public void PssngerOut1Active()
    {
        // Passengers appear only while TourBusScript.triggercheck is false.
        if(TourBusScript.triggercheck == false)
        { 
        PssngerOut1.SetActive(true);
        }
    }
    public void PssngerOut2Active()
    {
        if (TourBusScript.triggercheck == false)
        {
            PssngerOut2.SetActive(true);
        }
    }

    public void PssngerOut3Active()
    {
        if (TourBusScript.triggercheck == false)

        {
            PssngerOut3.SetActive(true);
        }
    }

    public void DoorOpenForStop_3()
    {
        TPassengers.tpassengers.DoorOpen();
    }
}
