/*
 * Plain data holder for a product's name, quantity, price and date, with no behaviour of its own.
 */
using System;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class Product
    {
        public string Name
        {
            get;
            set;
        }

        public int Quantity
        {
            get;
            set;
        }

        public double Price
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }
    }
}
