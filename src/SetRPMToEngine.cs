using UnityEngine;

public class SetRPMToEngine : MonoBehaviour
{
    RealisticEngineSound_mobile res_mob;
    public GameObject controllerGameobject;
    public CarEngineSimulator carEngineSimulator;

    int _rpm; //Use to check if the RPM has changed
    int savedrpm; //To save the RPM and use it to set engineCurrentRPM - to allow controll by the engine controller
    float _pitch;
    void Start()
    {
        res_mob = controllerGameobject.GetComponent<RealisticEngineSound_mobile>();
        _rpm = (int)carEngineSimulator.rpm;
        savedrpm = (int)carEngineSimulator.rpm;
        _pitch = carEngineSimulator.pitchValue;
    }

    //We need to start the audio after the script load is complet.
    public void SetRPM()
    {
        if (res_mob != null)
        {
            res_mob.engineCurrentRPM = savedrpm;
        }
    }

    void Update()
    {
        //We need to update the engine RPM only if the current RPM has changed - to allow for controll by the engine controller
        if (_rpm != (int)carEngineSimulator.rpm)
        {
            res_mob.engineCurrentRPM = (int)carEngineSimulator.rpm;
            _rpm = (int)carEngineSimulator.rpm;

        }

        //Update the pitch when needed
        if (_pitch != carEngineSimulator.pitchValue)
        {
            res_mob.pitchMultiplier = carEngineSimulator.pitchValue;
            _pitch = carEngineSimulator.pitchValue;
        }
    }

    public void ReverseGearCheckbox()
    {
        if (res_mob != null)
        {
            if (res_mob.enableReverseGear == true)
            {
                res_mob.enableReverseGear = false;
            }
            else
            {
                res_mob.enableReverseGear = true;
            }
        }
    }

    public void Reversing()
    {
        if (res_mob != null)
        {
            if (res_mob.isReversing == true)
            {
                res_mob.isReversing = false;
            }
            else
            {
                res_mob.isReversing = true;
            }
        }
    }

    public void RPMLimit()
    {
        if (res_mob != null)
        {
            if (res_mob.useRPMLimit == true)
            {
                res_mob.useRPMLimit = false;
            }
            else
            {
                res_mob.useRPMLimit = true;
            }
        }
    }
}
