/// <summary>
/// Called when a CBoardTimer runs out.
/// </summary>
public delegate void EndTimerEvent();
