using UnityEngine;
using UnityEngine.EventSystems;
public class ScaleButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private float x;
    private float y;
    // Start is called before the first frame update
    void Start()
    {
        x = transform.localScale.x;
        y = transform.localScale.y;
    }
    public void PointerEnter(){
        transform.localScale = new Vector3(x + 0.1f, y + 0.1f, 1);
    }
    public void PointerExit(){
        transform.localScale = new Vector3(x , y , 1);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        PointerExit();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        PointerEnter();
    }
    void Update(){
        if(Input.GetMouseButtonUp(0)){
            PointerExit();
        }
    }
}
