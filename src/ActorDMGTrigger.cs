using UnityEngine;

/// <summary>
/// The body of an actor that skills hit, put on its Target_Root. It answers the actor it belongs
/// to and its own size (GetCollideSetting().radius), which the battle uses as the actor's body
/// radius when it has no move agent.
/// </summary>
public class ActorDMGTrigger : MonoBehaviour
{
    public Actor Owner;
    public float radius = 0.5f;

    public void Init(Actor iActor)
    {
        Owner = iActor;
    }

    public ActorDMGTrigger GetCollideSetting()
    {
        return this;
    }
}
