/// <summary>
/// Makes an object a drag target: every EventSystem handler of UIEventBase is implemented, so the
/// drags and clicks on this object stop here (a drag plane in front of a model).
/// </summary>
public class DragEvent : UIEventBase
{
}
