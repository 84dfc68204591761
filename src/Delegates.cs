/// <summary>
/// Shared delegate signatures for button events, conditions, coroutine steps, item filters, scroll
/// input, value producers, and senders taking one or two arguments.
/// </summary>
public delegate void BaseButtonEvent();

public delegate bool BaseCondition();

public delegate void CoroutineAction();

public delegate bool CoroutineCondition();

public delegate bool CoroutineCondition<T>(T obj);

public delegate bool FilterHandler<T>(T item);

public delegate void MouseScroll(float axis);

public delegate T SendObject<T>();

public delegate T SendObject<T, T1>(T1 parameter);

public delegate void Sender<T>(T parameter);

public delegate void Sender<T1, T2>(T1 parameter1, T2 parameter2);
