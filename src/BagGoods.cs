/// <summary>
/// Base for bag items with selection and chosen flags that RevertState clears.
/// </summary>
public abstract class BagGoods
{
    public bool beSelected { get; set; }
    public bool IsChosen { get; set; }

    public virtual void RevertState()
    {
        this.beSelected = false;
        this.IsChosen = false;
    }
}
