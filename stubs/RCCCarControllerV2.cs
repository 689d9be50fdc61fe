// Stand-in for the outside car-physics asset: the bus's controller and its camera marker. No physics:
// speed is what the driver sets (the example's drive); the brake fields are only read back.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {

    public static RCCCarControllerV2 Instance;

    public bool Brake, steeringWheelControl;
    public float handbrakeInput, engineRPM, speed;

    public RCCCarControllerV2()
    {
        Instance = this;
    }
}

public class RCCCarCameraConfig : MonoBehaviour {
}
