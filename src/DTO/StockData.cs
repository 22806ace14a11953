using System;

namespace DTO
{
    /// <summary>
    /// Rows of a stock's processed file: a date and a close a trading day, oldest first.
    /// </summary>
    public class StockData
    {
        public DateTime[] Dates;
        public double[] Closes;
    }
}
