// Framework callback with one int (an index or a value).
public delegate void ED_Void_I(int value);
