/*
 * Turns horizontal drags into sub-panel selection on GaC. OnDrag sets GaC.dragging, Update counts
 * dragTimer while that flag is set, and OnEndDrag uses the elapsed time and swipe direction to
 * pick the panel, then clears both.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DragControl : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public GarageControl GaC;
    public float dragTimer;
    public void OnDrag(PointerEventData eventData)
    {
        GaC.dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (GaC.startComplete &&!GaC.disableScrolling)
        {
            float dragPos = eventData.pressPosition.x - eventData.position.x;
            // A drag of at most 0.3 s counts as a flick and steps one panel. A finger moving left
            // steps +1: pressing at x 400 and releasing at x 250 gives dragPos 150.
            if (dragTimer <= 0.3f)
            {

                if (dragPos > 0) GaC.SelectedSubPanelNumber = GaC.GetCurrentSubPanelNumber(true, 1);
                else GaC.SelectedSubPanelNumber = GaC.GetCurrentSubPanelNumber(true, -1);

            }
            else
            {

                GaC.SelectedSubPanelNumber = GaC.GetCurrentSubPanelNumber(false, 0);
            }
            if(SettingsPanelControl.Instance.VibrationOn)
				iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }
        // These are reset even when scrolling is disabled, so the next drag is timed from zero.
        GaC.dragging = false;
        dragTimer = 0;
    }
private void Update()
    {
        if (GaC.dragging) dragTimer += Time.deltaTime;
    }
    
    
    }
