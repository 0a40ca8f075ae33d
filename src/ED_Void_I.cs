/// <summary>
/// Framework callback with one int (an index or a value).
/// </summary>
public delegate void ED_Void_I(int value);
