/*
 * Holds one-shot success and error callbacks, each cleared after it fires, and a generic subclass
 * that creates its packet of type T once at construction.
 */
using System;

public abstract class PacketDataBase
{
    public event Action ResponseAction;

    public event Action<int> ErrorResAction;

    public void ExcuteResponseAction()
    {
        if (ResponseAction != null)
        {
            ResponseAction();
            // Cleared after the call, so the handlers fire once until new ones are added.
            ResponseAction = null;
        }
    }

    public void ExcuteErrorResAction(int iErrorCode)
    {
        if (ErrorResAction != null)
        {
            ErrorResAction(iErrorCode);
            ErrorResAction = null;
        }
    }

    public void ExcuteErrorResAction()
    {
        // Uses int.MinValue as the error code when none is given.
        ExcuteErrorResAction(int.MinValue);
    }
}

public abstract class PacketDataBase<T> : PacketDataBase where T : new()
{
    T m_Packet;

    public T Packet {
        get {
            return m_Packet;
        }
    }

    protected PacketDataBase()
    {
        m_Packet = new T();
    }
}
