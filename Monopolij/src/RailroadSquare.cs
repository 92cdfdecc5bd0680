using System;
using System.Drawing;

namespace Monopolij
{
    /// <summary>
    /// A railroad whose rent depends on how many railroads the owner has, from one to four.
    /// </summary>
    public class RailroadSquare : EstateSquare
    {
        protected int[] fees;

        /// <summary>
        /// Property to get the fees associated with this square
        /// </summary>
        public int[] Fees
        {
            get
            {
                return fees;
            }
        }

        /// <param name="index">The position of this square on the board</param>
        /// <param name="name">The name of this square</param>
        /// <param name="price">The price of the square</param>
        /// <param name="mortgagePrice">The mortgage value of the square</param>
        /// <param name="fees">The fees with one, two, three and four railroads owned.</param>
        public RailroadSquare(int index, string name, int price, int mortgagePrice, int[] fees) : base(index, name)
        {
            Color = Color.Gray;
            this.price = price;
            this.mortgagePrice = mortgagePrice;
            this.fees = fees;
        }

        /// <summary>
        /// data holds six integers: price, mortgage value, then the fees for one to four railroads.
        /// For example, "200,100,25,50,100,200" gives fees {25, 50, 100, 200}.
        /// </summary>
        public RailroadSquare(int index, string name, string data)
            : base(index, name)
        {
            Color = Color.Gray;

            int[] numbers = Utility.ConvertToIntArray(data.Split(','));

            price = numbers[0];
            mortgagePrice = numbers[1];
            fees = new int[4];
            // Fewer than six numbers makes Array.Copy throw ArgumentException.
            Array.Copy(numbers, 2, fees, 0, 4);
        }

        /// <summary>
        /// railroads runs from 1 to 4; with two owned, fees[1] applies. A mortgaged railroad
        /// returns 0 before the index is used.
        /// </summary>
        public int GetRent(int railroads)
        {
            if (mortgaged)
            {
                return 0;
            }

            return fees[railroads - 1];
        }
    }
}
