using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// Drags the object by the pointer's per-frame movement rather than by the pointer event's delta.
/// </summary>
public class MouseDrag : MonoBehaviour, IBeginDragHandler,IDragHandler,IEndDragHandler{
	bool _isDrag;
	bool _isMouseDown;
	Vector3 offset;
	Vector3 lastMousePosition;

	public void OnBeginDrag(PointerEventData eventData)
	{
		StartCoroutine("PosUpdate");
		_isDrag = true;
		offset = Vector3.zero;
		// _isMouseDown flips one frame later, so the first sample only seeds lastMousePosition
		// and never yields a jump from a stale position.
		StartCoroutine(OpenIsMouseDown());
	}

	IEnumerator PosUpdate()
	{
		while (true)
		{
			if (_isDrag)
			{
				if (_isMouseDown)
				{
					// Offset is old minus new, which is why OnDrag subtracts it.
					offset = lastMousePosition - Input.mousePosition;
				}
				lastMousePosition = Input.mousePosition;
			}
			
			yield return null;
		}
		

	}

	IEnumerator OpenIsMouseDown()
	{
		yield return 0;
		_isMouseDown = true;
	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position -= offset;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		_isDrag = false;
		_isMouseDown = false;
		// Stopped by name because it was started by name; a coroutine started by reference would
		// not stop this way.
		StopCoroutine("PosUpdate");
	}

}
