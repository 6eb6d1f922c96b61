/*
 * Builds the level under this transform. LayRoad places the start line and moves the taxi 1.5
 * below it, then alternates pick-up and drop pieces, registering each line with ManSpawner, and
 * spawns the men last. nextPosition carries the end of each piece to the next so the pieces chain.
 * labelOnLeft alternates the label side, and crossing pieces get their spawners wired to the taxi
 * and their crossing.
 */
using UnityEngine;

/// <summary>
/// Lays the level as its own children in driving order: the start line, then for each passenger a road
/// piece with its pick-up line and one with its drop line, crossings in between, and a location label
/// beside every piece. The last drop line carries the landmark.
/// </summary>
public class GenerateRoad : MonoBehaviour
{
    public LevelGenerator LG;
    public GameCanvasControl GCC;
    public ManSpawner MS;
    public LastDestinationControl LDC;
    public TargetWalker Car;
    public LocationGenerator LoGe;

    public StartLineControl StartLine;
    public PathPoints RoadPiece;
    public PathPoints[] CrossingPieces;
    public PickUpLineControl PickUpLine;
    public DropLineControl DropLine;
    public LocationControl LocationLabel;

    Vector3 nextPosition;
    bool labelOnLeft;

    public void LayRoad(int men, int crossings)
    {
        StartLineControl startLine = Instantiate(StartLine, transform);
        nextPosition = startLine.transform.position;
        Car.transform.position = new Vector3(nextPosition.x, nextPosition.y - 1.5f, Car.transform.position.z);

        // Two stops per man: even i is man i / 2's pick-up, odd i is his drop.
        int stops = men * 2;
        int crossingsPlaced = 0;
        for (int i = 0; i < stops; i++)
        {
            // Crossings are spread so that the count reaches crossings * i / (stops - 1), using
            // integer division, before stop i. For men = 2 and crossings = 3 the thresholds are 1,
            // 2 and 3, so one crossing goes before each stop after the first and all are placed
            // before the last drop. The i > 0 test also skips the division when stops is 1.
            while (i > 0 && crossingsPlaced < crossings * i / (stops - 1))
            {
                PlaceCrossing(CrossingPieces[Random.Range(0, CrossingPieces.Length)]);
                crossingsPlaced++;
            }

            PathPoints piece = PlacePiece(RoadPiece, false);
            piece.DestroyTheFollowPath();
            // FixedPoints[0] holds the pick-up line's offset and FixedPoints[1] the drop line's.
            Vector3 linePosition = piece.transform.position + piece.FixedPoints[i % 2];
            int manIndex = i / 2;
            if (i % 2 == 0)
            {
                PickUpLineControl pickUp = Instantiate(PickUpLine, transform);
                pickUp.transform.position = linePosition;
                // TargetWalker uses IndexNumber to index MenToPickUpList, so line index and man
                // index must agree.
                pickUp.IndexNumber = manIndex;
                pickUp.setIndex();
                MS.PickUpPoints.Add(pickUp);
            }
            else
            {
                DropLineControl drop = Instantiate(DropLine, transform);
                drop.transform.position = linePosition;
                drop.IndexNumber = manIndex;
                drop.setIndex();
                MS.DropOffPoints.Add(drop);
                if (i == stops - 1)
                {
                    PlaceLastDestination(drop);
                }
            }
        }
        // Runs only after every line is registered in MS.
        MS.SpawnMen();
    }

    void PlaceLastDestination(DropLineControl drop)
    {
        drop.SpawnLastPosition();
        drop.lastDestiation = LDC.gameObject;
        if (LDC.returnPlacementType(LDC.FinalorNormal, GCC.cityInfoIndex) == 0)
        {
            // Straight: the passenger walks on ahead to the landmark at the end of the road.
            drop.DropPoint.transform.localPosition = new Vector3(0, 2.5f, 0);
            drop.IG.middle = true;
        }
        // This reads the drop point's position after the move above, so the two steps must stay in
        // this order.
        LDC.PlaceLastPosition(drop.DropPoint.transform.position, LDC.FinalorNormal);
    }

    PathPoints PlacePiece(PathPoints prefab, bool crossing)
    {
        PathPoints piece = Instantiate(prefab, transform);
        // placeGap offsets the piece from the previous end, and nextPlaceGap sets where the next
        // piece starts.
        piece.transform.position = nextPosition + piece.placeGap;
        nextPosition = piece.transform.position + piece.nextPlaceGap;

        // Flipped before each label, so the first label goes on the left because the field starts
        // false.
        labelOnLeft = !labelOnLeft;
        LocationControl label = Instantiate(LocationLabel, LoGe.transform);
        label.transform.position = piece.transform.position + piece.ReturnPointerPositioin(labelOnLeft, crossing);
        return piece;
    }

    void PlaceCrossing(PathPoints prefab)
    {
        PathPoints piece = PlacePiece(prefab, true);
        // Every prefab in CrossingPieces needs a CrossingControl; otherwise the loops below throw.
        CrossingControl crossing = piece.GetComponent<CrossingControl>();
        foreach (CarSpawner spawner in crossing.CarSpawners)
        {
            spawner.Car = Car;
            spawner.CC = crossing;
        }
        foreach (TrainSpwaner spawner in crossing.TrainSpawners)
        {
            spawner.Car = Car;
            spawner.CC = crossing;
        }
    }
}
