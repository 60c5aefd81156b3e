/*
 * Enlarges the object's x and y scale by 0.1 while the pointer is over it, and restores the scale
 * captured in Start on pointer exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class ScaleButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private float start_scale_x;
    private float start_scale_y;
    // Start is called before the first frame update
    void Start()
    {
        start_scale_x = transform.localScale.x;
        start_scale_y = transform.localScale.y;
    }
    public void PointerEnter(){
        transform.localScale = new Vector3(start_scale_x + 0.1f, start_scale_y + 0.1f, 1);
    }
    public void PointerExit(){
        transform.localScale = new Vector3(start_scale_x , start_scale_y , 1);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        PointerExit();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        PointerEnter();
    }
    /// <summary>
    /// Any left-button release also restores the scale, even while the pointer is still over the
    /// object.
    /// </summary>
    void Update(){
        if(Input.GetMouseButtonUp(0)){
            PointerExit();
        }
    }
}
