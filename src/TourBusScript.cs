/*
 * Holds one static flag, triggercheck, and no behaviour.
 */
using UnityEngine;

public class TourBusScript : MonoBehaviour {

    public static bool triggercheck;
}
