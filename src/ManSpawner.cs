/*
 * Places passengers for a level: SpawnMen shuffles the Men array in place, clones the first
 * entries, one per pickup point, registers each clone with the car and wires it to the matching
 * pickup and drop point, then activates the game canvas.
 */
using System.Collections.Generic;
using UnityEngine;


public class ManSpawner : MonoBehaviour
{
    public ManController[] Men = new ManController[8];
    public List<PickUpLineControl> PickUpPoints;
    public List<DropLineControl> DropOffPoints;
    public TargetWalker Car;
    public GameCanvasControl GCC;
    public LastDestinationControl LDC;
    void ReshuffleMen(ManController[] MenArray)
    {
        for (var t = 0; t < MenArray.Length; t++)
        {
            ManController tmp = MenArray[t];
            int r = Random.Range(t, MenArray.Length);
            MenArray[t] = MenArray[r];
            MenArray[r] = tmp;
        }
    }
    public void SpawnMen()
    {
        ReshuffleMen(Men);
        // Pickup point i pairs with drop point i and PickUpManSprite slot i, so Men, DropOffPoints
        // and that array need at least as many entries as PickUpPoints.
        for (int i = 0; i < PickUpPoints.Count; i++)
        {
            var man = Instantiate(Men[i],this.transform, true);
            man.GCC=GCC;
            Car.MenToPickUpList.Add(man);
            setPickandDropPoint(i, man);

        }
        GCC.ActivateGameCanvas();

    }
    public void setPickandDropPoint(int index, ManController Man)
    {
        Man.transform.position = (PickUpPoints[index].IC.transform.position);
        Man.transform.eulerAngles = PickUpPoints[index].IC.transform.eulerAngles;
        Man.Index=index;
        GCC.PickUpManSprite[index]=Man.popUpManSprite;
        Man.ManDropPoint = DropOffPoints[index].IG;
        Man.Car = Car;
        Man.LDC=LDC;
    }
}
