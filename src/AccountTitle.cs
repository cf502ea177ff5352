/// <summary>
/// Values number from zero in order, so CaldaTro is the default; reordering changes stored values.
/// </summary>
public enum AccountTitle{
	CaldaTro,
	RaldeRen,
	IxveTia,
	SelleLin
}
