/// <summary>
/// A minimal generic state machine: states receive the owner passed to the constructor, and
/// ChangeState calls End on the old state before Start on the new one.
/// </summary>
public class State<T>
{
    public virtual void Start(T obj) { }
    public virtual void Update(T obj) { }
    public virtual void End(T obj) { }
}

public class StateMachine<T>
{
    private T obj;
    public State<T> current_State;

    public StateMachine(T _obj)
    {
        obj = _obj;
    }

    /// <summary>
    /// Replaces the state without calling End or Start, so any setup done in Start is skipped.
    /// </summary>
    public void SetCurrentState(State<T> _obj)
    {
        current_State = _obj;
    }

    public void StateUpdate()
    {
        if (current_State != null)
        {
            current_State.Update(obj);
        }
    }

    public void ChangeState(State<T> _obj)
    {
        if (current_State != null)
        {
            current_State.End(obj);
        }

        current_State = _obj;
        current_State.Start(obj);
    }

    public State<T> GetState()
    {
        return current_State;
    }
}
