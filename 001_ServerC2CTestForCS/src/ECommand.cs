/// <summary>
/// Three command kinds; CountOfEnums equals their count, 3, for sizing or bounds checks.
/// </summary>
public enum ECommand
{
	QMove = 0,
	CMove = 1,
	Change = 2,
	CountOfEnums = 3,
}
