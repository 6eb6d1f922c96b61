// Stand-ins for the plug-ins the game uses: the engine-sound asset (CarEngineSimulator,
// RealisticEngineSound_mobile; no sound device, they keep the numbers) and the haptics plug-in
// (iOSHapticFeedback; it logs each trigger).
using UnityEngine;

public class CarEngineSimulator : MonoBehaviour
{
    public float idleRpm = 800, maxRpm = 7000, riseRate = 3000, fallRate = 4000;
    public float rpm = 800, pitchValue = 1;
    bool pressed;

    public void onPointerDownRaceButton() => pressed = true;
    public void onPointerUpRaceButton() => pressed = false;

    void Update()
    {
        rpm = Mathf.MoveTowards(rpm, pressed ? maxRpm : idleRpm, (pressed ? riseRate : fallRate) * Time.deltaTime);
        pitchValue = 1 + (rpm - idleRpm) / maxRpm;
    }
}

public class RealisticEngineSound_mobile : MonoBehaviour
{
    public float engineCurrentRPM, pitchMultiplier = 1;
    public bool enableReverseGear, isReversing, useRPMLimit = true;
}

public class iOSHapticFeedback
{
    public enum iOSFeedbackType { ImpactLight, ImpactMedium }

    public static readonly iOSHapticFeedback Instance = new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType feedbackType) => Debug.Log("[haptic] " + feedbackType);
}
