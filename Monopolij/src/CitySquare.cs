/*
 * Purchasable colored square with houses that stores its price, mortgage value, house price and
 * six rent rates, and reads rent by house count. It is built either from explicit values or from a
 * comma-separated text row; the text form also keeps a shared list of squares.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;

namespace Monopolij
{
    public class CitySquare : EstateSquare
    {
        protected int houses;
        protected int[] rentRates;
        protected int housePrice;
        /// <summary>
        /// Holds the same list object passed to the text constructor, not a copy; it stays null
        /// after the value constructor.
        /// </summary>
        protected readonly List<Square> city;

        public List<Square> SquareCity
        {
            get { return city; }
        }

        public int BuiltHouses
        {
            get { return houses; }
            set { houses = value; }
        }

        public int[] RentRates
        {
            get { return rentRates; }
        }

        public int HousePrice
        {
            get { return housePrice; }
        }

        public CitySquare(int index, string name, Color color, int price, int mortgagePrice, int housePrice, int[] rentRates) : base(index, name)
        {
            squareColor = color;
            this.price = price;
            this.mortgagePrice = mortgagePrice;
            this.housePrice = housePrice;
            this.rentRates = rentRates;
        }

        public CitySquare(int index, string name, string data, Color color, ref List<Square> city)
            : base(index, name)
        {
            this.city = city;
            squareColor = color;

            // Expects at least nine values: price, mortgage, house price, then six rents; any
            // extra values are ignored.
            int[] numbers = Utility.ConvertToIntArray(data.Split(','));

            price = numbers[0];
            mortgagePrice = numbers[1];
            housePrice = numbers[2];
            rentRates = new int[6];
            Array.Copy(numbers, 3, rentRates, 0, 6);
        }

        public int GetRent()
        {
            if (mortgaged)
            {
                return 0;
            }

            // The index is the house count, so 0 to 5 are valid; for example, two houses returns
            // rentRates[2], which was the sixth value in the data row.
            return rentRates[houses];
        }
    }
}
