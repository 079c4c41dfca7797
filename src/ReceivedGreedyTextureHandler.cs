/// <summary>
/// Callback that reports whether the texture is available.
/// </summary>
public delegate void ReceivedGreedyTexture(bool isAvailable);
