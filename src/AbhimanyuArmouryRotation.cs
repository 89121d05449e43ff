/*
 * Lets a held pointer spin the abhimnayu transform about its own Y axis by dragging sideways. On
 * release, it eases back to the rotation captured in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class  AbhimanyuArmouryRotation: MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public Transform abhimnayu;
    private Quaternion defaultRotation;
    private float direction;
    private bool isDragging;
    public float scalar = 0.3f;

	public void Awake()
	{
		defaultRotation = abhimnayu.rotation;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(isDragging)
		{
		 	// With scalar 0.3, a 10-pixel drag to the right turns it 3 degrees the negative way
		 	// about Y.
		 	abhimnayu.Rotate(new Vector3(0, -eventData.delta.x*scalar, 0));
		}
	}

	public void OnBeginDrag(PointerEventData eventData){}

	public void OnEndDrag(PointerEventData eventData){}

	public void OnPointerDown(PointerEventData eventData)
	{
		isDragging = true;
		
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isDragging = false;
	}

	public void Update()
	{
		if(!isDragging)
		{
			// Using Time.deltaTime as the Lerp factor closes that fraction of the remaining gap
			// each frame, so the return slows near the default.
			abhimnayu.rotation = Quaternion.Lerp(abhimnayu.rotation,defaultRotation, Time.deltaTime);
		}
	}
}
