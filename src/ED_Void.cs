// Framework callback without arguments.
public delegate void ED_Void();
