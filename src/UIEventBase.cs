/*
 * Abstract MonoBehaviour that implements every listed EventSystem handler interface with empty
 * virtual methods, so a subclass overrides only the events it needs. The EventSystem delivers each
 * event to the nearest object in the hierarchy that implements its handler. A subclass therefore
 * receives all of these events, including drag and scroll, even when its override is empty, and
 * they no longer reach its parents; for example, a parent ScrollRect stops getting drags that
 * start on such an object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class UIEventBase : MonoBehaviour, IBeginDragHandler, ICancelHandler, IDeselectHandler, IDragHandler, IDropHandler, IEndDragHandler,IInitializePotentialDragHandler, IMoveHandler, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, IScrollHandler, ISelectHandler, ISubmitHandler, IUpdateSelectedHandler
{
    #region IBeginDragHandler
    public virtual void OnBeginDrag(PointerEventData eventData)
    {
    }
    #endregion

    #region ICancelHandler
    public virtual void OnCancel(BaseEventData eventData)
    {
    }
    #endregion

    #region IDeselectHandler
    public virtual void OnDeselect(BaseEventData eventData)
    {
    }
    #endregion


    #region IDragHandler
    public virtual void OnDrag(PointerEventData eventData)
    {
    }
    #endregion


    #region IDropHandler
    public virtual void OnDrop(PointerEventData eventData)
    {
    }
    #endregion


    #region IEndDragHandler
    public virtual void OnEndDrag(PointerEventData eventData)
    {
    }
    #endregion

    #region IInitializePotentialDragHandler
    /// <summary>
    /// Called once a drag target is found, before the drag threshold is crossed and before
    /// OnBeginDrag.
    /// </summary>
    public virtual void OnInitializePotentialDrag(PointerEventData eventData)
    {
    }
    #endregion

    #region IMoveHandler
    /// <summary>
    /// OnMove, OnSubmit and OnCancel come from the input module's navigation axes and buttons, and
    /// reach only the currently selected object.
    /// </summary>
    public virtual void OnMove(AxisEventData eventData)
    {
    }
    #endregion

    #region IPointerClickHandler
    public virtual void OnPointerClick(PointerEventData eventData)
    {
    }
    #endregion

    #region IPointerDownHandler
    public virtual void OnPointerDown(PointerEventData eventData)
    {
    }
    #endregion

    #region IPointerEnterHandler
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
    }
    #endregion

    #region IPointerExitHandler
    public virtual void OnPointerExit(PointerEventData eventData)
    {
    }
    #endregion

    #region IPointerUpHandler
    public virtual void OnPointerUp(PointerEventData eventData)
    {
    }
    #endregion

    #region IScrollHandler
    public virtual void OnScroll(PointerEventData eventData)
    {
    }
    #endregion

    #region ISelectHandler
    public virtual void OnSelect(BaseEventData eventData)
    {
    }
    #endregion

    #region ISubmitHandler
    public virtual void OnSubmit(BaseEventData eventData)
    {
    }
    #endregion

    #region IUpdateSelectedHandler
    /// <summary>
    /// Sent every frame to the selected object for as long as it stays selected.
    /// </summary>
    public virtual void OnUpdateSelected(BaseEventData eventData)
    {
    }
    #endregion
}
