using System.Collections.ObjectModel;

namespace Spark.Windows.Elements
{
	/// <summary>
	/// The elements of a container; each added element gets the container.
	/// </summary>
	public class ElementCollection : Collection<Element>
	{
		private IElementContainer container;

		/// <summary>
		/// Creates an empty collection for a container
		/// </summary>
		public ElementCollection(IElementContainer container)
		{
			this.container = container;
		}

		protected override void InsertItem(int index, Element item)
		{
			item.container = this.container;
			base.InsertItem(index, item);
		}

		protected override void RemoveItem(int index)
		{
			this[index].container = null;
			base.RemoveItem(index);
		}
	}
}
