/*
 * Selects whether partial round-rectangle drawing rounds the top or bottom corners.
 */
namespace Spark.Drawing
{
	public enum RoundRectangleSides
	{
		Top,
		Bottom,
	}
}
