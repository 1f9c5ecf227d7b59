/// <summary>
/// A callback with no arguments, run when a timer or an animation is done.
/// </summary>
public delegate void CallBackDelegate();
