using UnityEngine;

/// <summary>
/// The anchor points of a character model that the battle and the views attach to: the body that
/// skills hit (Target_Root), the effect anchor (Main_Root), the head, the bullet origin and the
/// HUD anchor, and the rim colours of a boss in phase 1, phase 2 and as a boss. Without roots set
/// in the model, they are the model's children of these names.
/// </summary>
public class ActorRoots : MonoBehaviour
{
    public Transform Target_Root;
    public Transform Main_Root;
    public Transform Head_Root;
    public Transform Bullet_Root;
    public Transform UI_Root;

    public Color Phase1_Color = Color.black;
    public Color Phase2_Color = Color.black;
    public Color Phase1_RimColor = Color.black;
    public Color Phase2_RimColor = Color.black;
    public Color Boss_RimColor = Color.black;

    private void Awake()
    {
        if (Target_Root == null) { Target_Root = transform.Find("Target_Root"); }
        if (Main_Root == null) { Main_Root = transform.Find("Main_Root"); }
        if (Head_Root == null) { Head_Root = transform.Find("Head_Root"); }
        if (Bullet_Root == null) { Bullet_Root = transform.Find("Bullet_Root"); }
        if (UI_Root == null) { UI_Root = transform.Find("UI_Root"); }
    }
}
