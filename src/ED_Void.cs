/// <summary>
/// Framework callback without arguments.
/// </summary>
public delegate void ED_Void();
