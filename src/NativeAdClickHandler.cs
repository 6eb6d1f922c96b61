/*
 * Receives pointer-down events on this object and ignores them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NativeAdClickHandler : MonoBehaviour,IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData){
    }
}
