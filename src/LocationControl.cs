/*
 * Shows one map location marker: setSpriteAndName sets its icon and label, then lays the label out
 * from the inspector-chosen textAllignMent, while setLoationName changes only the label text.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class LocationControl : MonoBehaviour
{
    public SpriteRenderer LocationIndiator;
    public TextMeshPro locationText;
    public TextAllignMent textAllignMent;
    public void setSpriteAndName(Sprite sprite, string name)
    {
        LocationIndiator.sprite = sprite;
        locationText.text = name;
        // Each alignment pairs a TextMeshPro anchor with its own fixed local x offset so the label
        // sits left, right or centred against the icon; all three use the same -0.55 vertical
        // offset.
        if(textAllignMent==TextAllignMent.Left){
        locationText.alignment = TextAlignmentOptions.TopLeft;
        locationText.transform.localPosition = new Vector3(2.14f,-0.55f,0);
        }
        else if(textAllignMent==TextAllignMent.Right){
        locationText.alignment = TextAlignmentOptions.TopRight;
        locationText.transform.localPosition = new Vector3(-0.3f,-0.55f,0);

        }else if(textAllignMent==TextAllignMent.Middle){
        locationText.alignment = TextAlignmentOptions.Top;
        locationText.transform.localPosition = new Vector3(0.9f,-0.55f,0);

        }
    }
        public void setLoationName(string name)
        {
            locationText.text = name;
        }

        public enum TextAllignMent { Left, Middle,Right };
}
