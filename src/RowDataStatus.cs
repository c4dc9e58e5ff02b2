/*
 * Three row states numbered 1 to 3; default value 0 names none.
 */
namespace PDTicker2
{
	public enum RowDataStatus
	{
		OffLine 			= 1,
		OnLine				= 2,
		Changed				= 3,
	}
}
