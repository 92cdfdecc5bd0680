/*
 * Defines a gray estate whose rent is the moves passed in times 10 when hasBoth is set, times 4
 * otherwise, and 0 while mortgaged.
 */
using System;
using System.Drawing;

namespace Monopolij
{
	public class UtilitySquare : EstateSquare
	{
		/// <summary>
		/// Create a new instance of <see cref="UtilitySquare"/>.
		/// </summary>
		public UtilitySquare(int index, string name, int price, int mortgagePrice)
			: base(index, name)
		{
			Color = Color.Gray;
			this.price = price;
			this.mortgagePrice = mortgagePrice;

		}

		public UtilitySquare(int index, string name, string data)
			: base(index, name)
		{
			Color = Color.Gray;
			// data lists the price, then the mortgage price.
			int[] nums = Utility.ConvertToIntArray(data.Split(','));
			price = nums[0];
			mortgagePrice = nums[1];
		}

		public int GetRent(int moves, bool hasBoth)
		{
			if (mortgaged)
				return 0;
			// Moves of 7 give 70 with hasBoth and 28 without.
			return hasBoth ? moves * 10 : moves * 4;
		}
	}
}
