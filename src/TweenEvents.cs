/// <summary>
/// Tween callback signatures: one parameterless for completion, one taking a float t.
/// </summary>
public delegate void CompleteEvent();

public delegate void UpdateEvent(float t);
