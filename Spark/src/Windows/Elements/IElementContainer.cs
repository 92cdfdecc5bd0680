/*
 * Lets elements ask their host to remeasure or repaint a single element.
 */
namespace Spark.Windows.Elements
{
	public interface IElementContainer
	{
		void InvalidateMeasure();
		void InvalidateElement(Element element);
	}
}
